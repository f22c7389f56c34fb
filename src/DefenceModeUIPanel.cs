/*
 * Drives the defence-mode wave display on top of the shared level-mode panel. Each wave trigger
 * updates the progress bar and "current/total" label, then pops a wave banner that shrinks into
 * place. Update hides the banner once 1.2 s have passed since the last trigger.
 */
using UnityEngine;
using Broadcast;
using DG.Tweening;

public class DefenceModeUIPanel : LevelModeUIPanel
{
    public GameObject WaveTips;
    public UILabel WaveValueLbl;
    public float _showWaveTipTiming = 0;  //引导显示计时
    public bool _showWaveTip = false;     //引导显示

    public UISlider CurWaveSlider; 
    public UILabel CurWaveLbl;

    public override void Init(HudSingle manager)
    {
        base.Init(manager);

        LevelModeType = LevelModeType.Defence;

        WaveTips.gameObject.SetActive(false);
        _showWaveTipTiming = 0;
        _showWaveTip = false;
        // A wave index of -1 means no wave has started yet, so wave 1 is shown. This relies on
        // base.Init having set _manager.
        if (_manager.LevelMode != null && _manager.LevelMode.CurWaveIndex == -1)
        {
            OnLevelWaveTrigger(0);
        }
    }

    public override void OnLevelWaveTrigger(int index)
    {
        base.OnLevelWaveTrigger(index);

        // The slider holds the fraction of waves reached, e.g. index 2 of 5 waves gives 3/5 = 0.6.
        CurWaveSlider.value = (float)(index + 1) / _manager.LevelMode.WaveCount;
        CurWaveLbl.text = (index + 1) + "/" + _manager.LevelMode.WaveCount;

        //引导新波次出现
        WaveValueLbl.text = (index + 1).ToString();

        WaveTips.gameObject.SetActive(true);
        WaveTips.transform.localScale = new Vector3(2f, 2f, 2f);
        // The banner starts at double size and tweens down to normal size over 0.15 s.
        WaveTips.transform.DOScale(Vector3.one, 0.15f).SetEase(DG.Tweening.Ease.InBack);

        _showWaveTip = true;
        // Resetting the timer means each new wave restarts the full 1.2 s display window.
        _showWaveTipTiming = 0f;
    }

    public override void Update()
    {
        base.Update();

        
        if(_showWaveTip)
        {
            _showWaveTipTiming += Time.deltaTime;
            if(_showWaveTipTiming >= 1.2f) //1.2s
            {
                WaveTips.gameObject.SetActive(false);
                _showWaveTip = false;
                _showWaveTipTiming = 0f;
            }
        }
    }
}
