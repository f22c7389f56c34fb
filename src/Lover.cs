/*
 * Controls one character in the lover scene. Clicks on its body parts (LoverParter children)
 * arrive here. The character then plays a Click_My_ animation, each partner plays a Click_Their_
 * one, and a matching voice clip starts. _isPlaying and _length track that clip, so a later click
 * can stop it. In edit mode, Update also sets the UIPanel depth and sorting.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class Lover : MonoBehaviour
{
    CharacterBase _character;
    List<LoverParter> _loverParters;
    UIPanel _uiPanel;
    private LoveData _data;
    private float _timing;
    float _length;
    bool _isPlaying;
    AudioSource _curPlayingAudioSource;
    private HudLove _manager;

    private List<Lover> _partners;

    /// <summary>
    /// LoverPanel calls this again on each rebuild. partners holds the other lovers only, and every
    /// child part is rebound to the same manager and data.
    /// </summary>
    public void Init(HudLove manager,List<Lover> partners, LoveData data)
    {

        _manager = manager;
        _partners = partners;
        _timing = 0f;
        _data = data;
        _character = GetComponent<CharacterBase>();
        _loverParters = GetComponentsInChildren<LoverParter>(true).ToDynList();

        if (_loverParters != null)
        {
            for (int i = 0; i < _loverParters.Count; i++)
            {
                _loverParters[i].Init(manager, this, _data);
            }
        }
    }
    void Update()
    {
        _timing += Time.deltaTime;
        // Runs only outside play mode, and only once, because _uiPanel stays set afterwards.
        if (!Application.isPlaying && _uiPanel == null)
        {
            _uiPanel = GetComponent<UIPanel>();
            _uiPanel.depth = 30;
            _uiPanel.sortingLayerName = "UI";
            _uiPanel.sortingOrder = 30;
        }
        // _isPlaying clears once the clip length has passed since the last PlayAnimation reset
        // _timing.
        if (_isPlaying && _timing < _length)
            return;
        _isPlaying = false;
    }
    public void ClickLover(LoverParter loverParter)
    {
        PlayAnimation(loverParter.LoverParterType, true);
        if (_partners != null)
        {
            for (int i = 0; i < _partners.Count; i++)
            {
                _partners[i].PlayAnimation(loverParter.LoverParterType, false);
            }
        }

        _manager.LoverPanel.ClickLover();
    }
    public void PlayAnimation(LoverParterType loverParterType, bool clickMine)
    {
        // The request is ignored unless base layer 0 is in Stand, so clicking during another
        // animation does nothing for this character.
        if (!_character.AnimaCtrl.Animator.GetCurrentAnimatorStateInfo(0).IsName("Stand"))
            return;
        string str = "Click_";
        if (clickMine)
        {
            str += "My_";
        }
        else
        {
            str += "Their_";
        }
        // For example, a part of type X gives "Click_My_X" on the clicked lover and
        // "Click_Their_X" on each partner.
        str += loverParterType.ToString();
        _character.AnimaCtrl.PlayAnim(str);

        // The shared sound source is stopped only while this lover's previous clip is still within
        // its length.
        if (_isPlaying && AudioManager.SoundAudioSource != null)
        {
            AudioManager.SoundAudioSource.Stop();
        }

        AudioClip clip = GameRunningData.Instance.Load("Sounds/ShuangXiu/" + _character.gameObject.name + "_" + str, typeof(AudioClip)) as AudioClip;
        // A missing clip gives a length of 0, so _isPlaying clears on the next Update.
        if (clip != null)
            _length = clip.length;
        else
            _length = 0f;
        AudioManager.PlaySoundOnlyOne("Sounds/ShuangXiu/" + _character.gameObject.name + "_" + str, _length, 1.0f);
        _isPlaying = true;
        _timing = 0f;
    }
}
