/*
 * Plays a scripted story as a timed series of text lines over the HUD. While it plays, music is
 * muted and the old volume is kept. TriggerPlot copies the plot's entries and TriggerNextDialog
 * steps through them by index. For each entry, PlayDialog fills a label and Update counts
 * DurationTime; OverCur then fades out the labels due to go and advances. When the last entry is
 * done, EndPlot restores the volume, ends the plot, and either closes the HUD or starts the
 * chained plot named by the last entry's NextPlotId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Broadcast;
using DG.Tweening.Core;

public class HudPlotStory : HudBase
{
    public List<UILabel> DescriptLbls;
    public List<PanelEffect> LblEffects;
    public UIPanel Panel;
    public PanelEffect ClosePanelEffect;

    private UILabel _curLbl;
    private PlotStory _plotStory;
    private List<PlotStoryData> _datas;
    private PlotStoryData _curData;
    private Callback _endCallback;
    private bool _playing = false;
    private float _playTiming;
    /// <summary>
    /// Starts at -1 so the first TriggerNextDialog moves to entry 0.
    /// </summary>
    private int _progressIndex = -1;//进度
    /// <summary>
    /// Maps a label that must stay on screen to the entry Id whose end removes it.
    /// </summary>
    private Dictionary<UILabel,int> _disappearPools = new Dictionary<UILabel,int>();//消失池
    private float _oldMusicVolume;//记录要播放剧情前的音量

   public override void Init()
    {
        base.Init();
        _progressIndex = -1;
        _endCallback = null;
        for (int i = 0; i < DescriptLbls.Count; i++)
        {
            DescriptLbls[i].gameObject.SetActive(false);   
        }
        _disappearPools.Clear();
        _playing = false;
        _playTiming =0;
        // Clears any pending Invoke-based advance and kills the close tween so a reopened HUD
        // starts at full alpha with every label hidden.
        CancelInvoke("TriggerNextDialog");
        ClosePanelEffect.Trans.DOKill(false);
        Panel.alpha = 1;
    }

    public void TriggerPlot(PlotStory plotStory)
    {
        _oldMusicVolume = GameStaticData.Instance.musicVolume;
        AudioManager.Instance.UpdateMusicVolume(0);
        _plotStory = plotStory;
        _datas = new List<PlotStoryData>();
        foreach (var item in _plotStory.PlotDatas)
        {
            // The as cast gives null for any entry that is not a PlotStoryData.
            _datas.Add(item as PlotStoryData);
        }
        _endCallback = _plotStory.EndCallback;
        TriggerNextDialog();
    }

    /// <summary>
    /// 触发下一个对话
    /// </summary>
    public void TriggerNextDialog()
    {
        _playing = false;_playTiming = 0;
        _progressIndex++;
        // Moving past the last entry ends the plot; an empty list ends it on the first call.
        if (_progressIndex > _datas.Count - 1)
        {
            EndPlot();
        }
        else
        {
            PlayDialog();
        }
    }

    public void OverCur()
    {
        int v = -1;
        bool doSetIndex = false;
        for (int i = 0; i < LblEffects.Count; i++)
        {
            // A label with no DisappearWithId fades out when its own entry ends, and its effect
            // advances the story once it completes.
            if (LblEffects[i].Trans == _curLbl.transform && _curData.DisappearWithId == 0)
            {
                LblEffects[i].Do(0.5f, true, (OverCurCallback));
                doSetIndex = true;
            }
        }

        List<UILabel> removeLbls = new List<UILabel>();
        foreach (var item in _disappearPools)
        {
            // Labels that waited for this entry's Id fade out now. For example, an entry with
            // DisappearWithId 5 stays shown until the entry whose Id is 5 ends.
            if (item.Value == _curData.Id)
            {
                for (int i = 0; i < LblEffects.Count; i++)
                {
                    if (LblEffects[i].Trans == item.Key.transform)
                    {
                        v++;
                        // Only one fade carries the advance callback, so the story moves on once
                        // and not once per label.
                        if (v == 0 && !doSetIndex)
                        {
                            LblEffects[i].Do(0.5f, true, OverCurCallback);
                            doSetIndex = true;
                        }
                        else
                        {
                           LblEffects[i].Do(0.5f, true,null);
                        }
                        
                    }
                }
                removeLbls.Add(item.Key);
            }
        }
        // Entries are removed after the loop because a Dictionary cannot be changed while it is
        // being enumerated.
        foreach (var item in removeLbls)
        {
            if (_disappearPools.ContainsKey(item))
            {
                _disappearPools.Remove(item);
            }
        }
        // When no fade was given the callback, the story advances right away.
        if (!doSetIndex)
        {
            OverCurCallback();
        }
    }

    public void OverCurCallback()
    {
        TriggerNextDialog();
    }

    public void PlayDialog()
    {
        _curData = _datas[_progressIndex];
        _curLbl = GetFreeLbl();
        // When the CardName switch is 0, DescriptNoIp is used if it is set, and Descript is used
        // otherwise.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            _curLbl.text = _curData.Descript;
        }
        else
        {
            if (string.IsNullOrEmpty(_curData.DescriptNoIp))
                _curLbl.text = _curData.Descript;
            else
                _curLbl.text = _curData.DescriptNoIp;
        }
        if (_curData.DisappearWithId != 0)
        {
            _disappearPools.Add(_curLbl, _curData.DisappearWithId);
        }
        UIWidget.Pivot p = UIWidget.Pivot.Center;
        // The pivot is found by matching enum names to the Pivot string; an unknown or empty value
        // keeps Center.
        foreach (var item in System.Enum.GetValues(typeof(UIWidget.Pivot)))
        {
            if (item.ToString() == _curData.Pivot)
            {
                p = (UIWidget.Pivot)item;
                break;
            }
        }
        _curLbl.pivot = p;
        if (_curData.FontSize != 0)
        {
            _curLbl.fontSize =_curData.FontSize;
        }
        else
        {
            // A FontSize of 0 falls back to 60.
            _curLbl.fontSize = 60;
        }
        _curLbl.transform.localPosition = new Vector3(_curData.DescriptPosX, _curData.DescriptPosY, 0);
        _curLbl.gameObject.SetActive(true);
        for (int i = 0; i < LblEffects.Count; i++)
        {
            if (LblEffects[i].Trans == _curLbl.transform)
            {
                // Plays the label's panel effect forward to fade it in.
                LblEffects[i].Do(0.5f, false, null);
            }
        }
        _playing = true;_playTiming = 0;
    }

    public override void Update()
    {
        base.Update();
        if (_playing)
        {
            _playTiming += Time.deltaTime;
            // _playing is cleared before OverCur so this check fires only once per entry.
            if (_playTiming >= _curData.DurationTime)
            {
                _playing = false;
                OverCur();
            }
        }
    }

    public void EndPlot(bool forceEnd = false)
    {
        if (_endCallback != null)
        {
            // The end callback runs before the plot is ended and is cleared so it cannot run
            // twice.
            _endCallback();
            _endCallback = null;
        }
        AudioManager.Instance.UpdateMusicVolume(_oldMusicVolume);
        _plotStory.End();
        _plotStory = null;
        // The chain target is read from the last entry only; a forced skip closes the HUD even
        // when a next plot is set.
        int nextPlotId = _datas[_datas.Count - 1].NextPlotId;
        if (nextPlotId == 0 || forceEnd)
        {
            HudManager.Instance.CloseHud(HudType, false, null);
        }
        else
        {
            PlotManager.Instance.TriggerPlot(nextPlotId, null);
        }  
        ClosePanelEffect.Do(0, false, null);
    }
    #region 逻辑 可废弃
    public UILabel GetFreeLbl()
    {
        // Returns the first label not held in the disappear pool; if every label is held, it
        // reuses DescriptLbls[0].
        UILabel tempLbl = null;
        for (int i = 0; i < DescriptLbls.Count; i++)
        {
            if (!_disappearPools.ContainsKey(DescriptLbls[i]))
            {
                tempLbl = DescriptLbls[i];
                return tempLbl;
            }
            else
            {
                tempLbl = null;
            }
        }
        tempLbl = DescriptLbls[0];
        return tempLbl;
    }
    #endregion
    public void Invoke_NextDialog()
    {
        // Advances at once without OverCur, so no exit fades play and the pool is left as it is.
        TriggerNextDialog();
    }

    public void Invoke_Skip()
    {
        EndPlot(true);
    }
}
