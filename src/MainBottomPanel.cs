/*
 * Runs the main screen's bottom bar: the month-card tip, the HongBao and share buttons, the
 * FuLiPanel, and click handlers that open feature HUDs. HudMain calls Init, AddListener and
 * ReleaseListener. After that, broadcasts trigger UpdateUI, which refreshes the tip and then the
 * two buttons. Most click handlers first check SystemUtil.IsUnlockSystem and show a lock tip
 * instead of opening the HUD.
 */
using UnityEngine;
using Broadcast;

public class MainBottomPanel : MonoBehaviour {

    // 活动面板
    public FuLiPanel FuLiPanel;
    // 月卡通知
    public GameObject MonthCardDailyAwardTip;
    //红包按钮
    public GameObject HongBaoBtnObj;
    //分享按钮
    public GameObject ShareBtnObj;
	
    
    /// <summary>
    /// The messages here match ReleaseListener one for one; ONLY_SHOW_MAIN comes from HudMain.Init
    /// when no battle HUD is reopened.
    /// </summary>
    public void AddListener()
    {
        FuLiPanel.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), UpdateHongBaoBtn);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
    }

    public void ReleaseListener()
    {
        FuLiPanel.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), UpdateHongBaoBtn);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
    }

    /// <summary>
    /// The manager argument is not used; the tip stays hidden until the first UpdateUI.
    /// </summary>
    public void Init( HudMain manager)
    {
        MonthCardDailyAwardTip.SetActive(false);
    }
    
    public void UpdateUI()
    {
        //是否显示月卡领取提示
        MonthCardDailyAwardTip.SetActive(Common.CanGetMonthCardDailyTaskAward());

        UpdateHongBaoBtn();
    }

    /// <summary>
    /// Both buttons stay hidden until server-control data arrives; the share button then shows only
    /// while SwitchControl.Share is above zero.
    /// </summary>
    public void UpdateHongBaoBtn()
    {
        //红包按钮
        if (ProxyUser.Instance.RecServerControl != null && Common.IsOpenHongBao())
        {
            HongBaoBtnObj.SetActive(true);
        }
        else
        {
            HongBaoBtnObj.SetActive(false);
        }

        //分享按钮
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.Share > 0)
        {
            ShareBtnObj.SetActive(true);
        }
        else
        {
            ShareBtnObj.SetActive(false);
        }
    }


    /// <summary>
    /// Unlike the other handlers, a locked system returns with no tip. CLICK_MAO_XIAN is broadcast
    /// only when OpenHud actually returned a HudLevelMap.
    /// </summary>
    public void Invoke_OpenLevelMapPanel()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.Level_FuBen))
        {
            return;
        }
		HudLevelMap map = HudManager.Instance.OpenHud(HudType.HudLevelMap) as HudLevelMap;
        if (map != null)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.CLICK_MAO_XIAN.ToString());
        }
    }

    public void Invoke_OpenEquip()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.EquipSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.EquipSystem), 1, 0, false);
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudEquip);
    }

    public void Invoke_OpenWuXue()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.WuXueSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.WuXueSystem), 1, 0, false);
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudWuXue);
    }

    public void Invoke_OpenXiaKe()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.XiaKeSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.XiaKeSystem), 1, 0, false);
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudXiaKe);
    }

    public void Invoke_OpenHuoDong()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.HuoDongSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.HuoDongSystem), 1, 0, false);
            return;
        }

        HudHuoDong hudHuoDong = HudManager.Instance.OpenHud(HudType.HudHuoDong) as HudHuoDong;
        if (hudHuoDong != null)
        {
            hudHuoDong.OpenPanel(HuoDongType.HuoDongShowPic);
        }
    }

    /// <summary>
    /// With no user id (-1) or no name yet, the device is registered first and the share HUD opens
    /// from that callback; otherwise it opens at once.
    /// </summary>
    public void Invoke_OpenShare()
    {
        if (ProxyUser.Instance.UserId == -1
            || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(delegate()
            {
                HudManager.Instance.OpenHud(HudType.HudShare);
            });
        }
        else
        {
            HudShare hudShare = HudManager.Instance.OpenHud(HudType.HudShare) as HudShare;
        }
    }

    /// <summary>
    /// Opens the same activity HUD as Invoke_OpenHuoDong, behind the same unlock check, but selects
    /// the ZhaoCaiMao panel.
    /// </summary>
    public void Invoke_HongBao()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.HuoDongSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.HuoDongSystem), 1, 0, false);
            return;
        }

        HudHuoDong hudHuoDong = HudManager.Instance.OpenHud(HudType.HudHuoDong) as HudHuoDong;
        if (hudHuoDong != null)
        {
            hudHuoDong.OpenPanel(HuoDongType.ZhaoCaiMao);
        }
    }
    
    /// <summary>
    /// The gift id is ignored; any recorded draw triggers a full bottom-bar refresh.
    /// </summary>
    public void OnRecordDrawGiftSuccess(int giftId)
    {
        UpdateUI();
    }
}
