/*
 * Pairs each LikingItem with the LikingItemInfo at the same index and plays a rotating thank-you
 * voice clip for the current lover. SetData stores the lover id, sets SendSuccess and calls
 * PlayThxSound. PlayThxSound cycles a clip suffix from 1 to 4 and builds the clip path from that
 * lover's IconSprite.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using System;

public class LoveSendLikingPanel : MonoBehaviour
{
    private LoveRightPanel _manager;
    public List<LikingItemInfo> LikingItemInfos;

    public List<LikingItem> Items;
    private bool _playing = false;
    /// <summary>
    /// Highest clip suffix; once _playIndex passes this value it wraps back to 1.
    /// </summary>
    private int _maxclipIndex = 4;
    private int _playIndex = 1;
    private int _loverId;
    private AudioClip _clip;
    public bool SendSuccess = false;
    public LoveRightPanel Manager
    {
        get
        {
            return _manager;
        }
    }

    public void Init(LoveRightPanel manager)
    {
        _manager = manager;
        // Items are matched to infos by index, so LikingItemInfos needs at least as many entries
        // as Items.
        for(int i =0 ;i< Items.Count;i++)
        {
            Items[i].Init(this,LikingItemInfos[i]);
        }
    }

    public void SetData(int loverId)
    {
        _loverId = loverId;
        SendSuccess = true;
        
        PlayThxSound();
    }
    public void UpdateUI()
    {
    }

    
    public void PlayThxSound()
    {
        // Returns before advancing while any sound is playing, so _playIndex moves on only when a
        // clip actually starts.
        if (AudioManager.IsPlayingSound)
            return;
        // The index is advanced before use, so starting from 1 the suffixes play in the order 2,
        // 3, 4, 1, 2 and so on.
        _playIndex += 1;
        if(_playIndex > _maxclipIndex||_playIndex<1)
        {
            _playIndex = 1;
        }

        // The clip is loaded only to read its length, which PlaySoundOnlyOne takes as the duration
        // for the same path.
        _clip = GameRunningData.Instance.Load("Sounds/Love/Thx/" + DataManager.LoveData.GetObject(_loverId).IconSprite+"_"+_playIndex.ToString(), typeof(AudioClip)) as AudioClip;
        float length = _clip.length;
        AudioManager.PlaySoundOnlyOne("Sounds/Love/Thx/" + DataManager.LoveData.GetObject(_loverId).IconSprite + "_" + _playIndex.ToString(), length, 1.0f);

    }

}
/// <summary>
/// Serializable, so each entry can be filled in on the component and passed to LikingItem.Init.
/// </summary>
[Serializable]
public class LikingItemInfo
{
    public string Name;
    public string ChineseName;
    public int AddLikingValue;
    public int CostSilverCount;
}
