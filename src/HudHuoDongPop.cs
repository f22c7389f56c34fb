/*
 * Runs the activity pop-up sequence. SetData filters the events by their pop rule and hands them
 * to HuoDongPopPanel. The panel calls DownLoadFinish once all pictures are loaded and OverCallback
 * after the last one. DownLoadFinish may first open the announcement HUD and continue from
 * CloseGongGaoCallback. Finishing closes this HUD, triggers Common.PopNormalGift and runs the
 * caller's callback at most once.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class HudHuoDongPop : HudBase
{
    public HuoDongPopPanel HuoDongPopPanel;
    public GameObject ShowPanel;
    private Callback _overCallback;
    public override void Init()
    {
        base.Init();
        HuoDongPopPanel.Init();
        ShowPanel.SetActive(false);
        _overCallback = null;
    }

    /// <summary>
    /// OncePopEveryDay events show once per day, and the show is recorded as soon as one is picked.
    /// AlwaysPopEveryDay events are added every time.
    /// </summary>
    public void SetData(List<HuoDong> huoDongs,Callback overCallback = null)
    {
        _overCallback = overCallback;
        List<HuoDong> huoDongs2 = new List<HuoDong>();
        for (int i = 0; i < huoDongs.Count; i++)
        {
            // The day is marked as soon as the event is picked, so it is not offered again today
            // even if the pop-up closes before showing it.
            if (huoDongs[i].PopType == (int)HuoDongPopType.OncePopEveryDay && Common.IsFirstTimeToday(PlayerPrefsEnum.HuoDongPop, huoDongs[i].Id.ToString()))
            {
                huoDongs2.Add(huoDongs[i]);
                Common.MarkDoneToday(PlayerPrefsEnum.HuoDongPop, huoDongs[i].Id.ToString());
            }
            if (huoDongs[i].PopType == (int)HuoDongPopType.AlwaysPopEveryDay)
            {
                huoDongs2.Add(huoDongs[i]);
            }
        }

        if (huoDongs != null && huoDongs.Count > 0)
        {
            HuoDongPopPanel.Pop(huoDongs2,DownLoadFinish, OverCallback);
        }
        else
        {
            // With no events at all, go straight to the announcement and visibility decision.
            DownLoadFinish();
        }
    }

    public void DownLoadFinish()
    {
        // The announcement opens only when config allows it, its system is unlocked and
        // GameRunningData.Instance.GongGaoPop is false. Otherwise the panel is shown when the
        // server reports activities, or the sequence ends.
        if (ConfigManager.Instance.CanPopHuoDongGongGao && SystemUtil.IsUnlockSystem(SystemType.GongGaoSystem))
        {
            if (!GameRunningData.Instance.GongGaoPop)
            {
                var gonggao =
                    HudManager.Instance.OpenHud(global::HudType.HudGongGao, true, null, true) as HudGongGao;
                gonggao.SetData(CloseGongGaoCallback);
            }
            else
            {
                Show();
            }
        }
        else if (ProxyUser.Instance.RecServerControl.HuoDong.Count > 0)
        {
            Show();
        }
        else
        {
            OverCallback();
        }
    }

    public void Show()
    {
        ShowPanel.SetActive(true);    
    }
    public void CloseGongGaoCallback()
    {
        if (ProxyUser.Instance.RecServerControl.HuoDong.Count>0)
        {
            Show();
        }
        else
        {
            HudManager.Instance.CloseHud(HudType, false);
            // Closing without server activities ends the same way as OverCallback, minus the
            // caller's callback.
            Common.PopNormalGift();
        }
    }

    public void OverCallback()
    {
        if (_overCallback != null)
        {
            _overCallback.Invoke();
            _overCallback = null;
        }

        HudManager.Instance.CloseHud(HudType, false);
        Common.PopNormalGift();
        Invoke_Close();
    }

    /// <summary>
    /// Calls the panel's OpenNext directly, so unlike HuoDongPopPanel.Invoke_OpenNext it does not
    /// wait for the opening tween to finish.
    /// </summary>
    public void Invoke_OpenNext()
    {
        HuoDongPopPanel.OpenNext();
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
