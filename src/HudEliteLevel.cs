/*
 * Top-level elite-level HUD that owns the middle and bottom panels and routes broadcast messages
 * to them. Init activates and initializes both panels, passing itself as their manager.
 * AddListener and ReleaseListener subscribe and unsubscribe the same five messages plus the bottom
 * panel's stamina messages, so they are meant to be called in pairs. Starting a battle is a chain:
 * Go checks the lock state and stamina, TriggerGo1 checks remaining attempts, and TriggerGo2 opens
 * the level-ready screen. Each step can pause on a buy prompt that resumes the chain, and two
 * fields carry the level and attempts between steps.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class HudEliteLevel : HudBase
{
    public EliteLevelMiddlePanel EliteLevelMiddlePanel;

    public EliteLevelBottomPanel EliteLevelBottomPanel;

    /// <summary>
    /// Level and attempt count captured by Go and read later by TriggerGo1 and TriggerGo2, possibly
    /// after a purchase callback.
    /// </summary>
    private NewLevelData _goLevelData;

    private int _goLeftTimes;

    public override void Init()
    {
        base.Init();
        EliteLevelMiddlePanel.gameObject.SetActive(true);
        EliteLevelBottomPanel.gameObject.SetActive(true);
        EliteLevelMiddlePanel.Init(this);

        EliteLevelBottomPanel.Init(this);
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.MOPPING_ELITE_LEVEL_SUCCESS.ToString(), OnMoppedEliteLevel);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), OnResetEliteLevelLimit);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REQ_PASS_LEVEL_SUCCESS.ToString(), OnPassLevelSuccess);
        EliteLevelBottomPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.MOPPING_ELITE_LEVEL_SUCCESS.ToString(), OnMoppedEliteLevel);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), OnResetEliteLevelLimit);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REQ_PASS_LEVEL_SUCCESS.ToString(), OnPassLevelSuccess);
        EliteLevelBottomPanel.ReleaseListener();
    }

    public void OnMoppedEliteLevel()
    {
        EliteLevelMiddlePanel.OnMoppedEliteLevel();
    }

    public void OnResetEliteLevelLimit(int levelId)
    {
        // Only the card with the matching id refreshes, recomputing its attempts and stars from
        // the current stage records.
        foreach (var item in EliteLevelMiddlePanel.Items)
        {
            if (item._data.Id == levelId)
            {
                item.UpdateUI();
            }
        }
    }

    public void OnPassLevelSuccess(int levelId)
    {
        foreach (var item in EliteLevelMiddlePanel.Items)
        {
            if (item._data.Id == levelId)
            {
                item.UpdateUI();
            }
        }
    }

    //从布阵界面关闭
    public override void Invoke_Close()
    {
        // While the lineup screen is open, closing returns to the level strip instead of leaving
        // this HUD. An empty battle lineup blocks the close and shows a tip instead.
        if (HudManager.Instance.GetHud(HudType.HudChangeMember) != null)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count <= 0)
            {
                HudTips.Instance.PlayTip("请至少选择一名侠客出战");
                return;
            }
            HudManager.Instance.CloseHud(HudType.HudChangeMember);
            EliteLevelMiddlePanel.gameObject.SetActive(true);
            EliteLevelBottomPanel.gameObject.SetActive(true);
        }
        else
        {
            base.Invoke_Close();
        }
    }

    public void OnReqChangeMember(List<CardInfo> cardInfos)
    {
        // The message must carry at least three cards; the first three are sent as the lineup.
        ProxyUser.Instance.ReqSingleChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
    }

    private void OnChangeMemberSuccess()
    {
        // On success, the lineup screen closes and the panels hidden by OpenBattleReadyRightPanel
        // become visible again.
        HudManager.Instance.CloseHud(HudType.HudChangeMember);

        EliteLevelMiddlePanel.gameObject.SetActive(true);
        EliteLevelBottomPanel.gameObject.SetActive(true);
    }

    public void Go(NewLevelData levelData, int leftTimes = 0)
    {
        _goLevelData = levelData;
        _goLeftTimes = leftTimes;

        //若关卡未通关且不为下一关卡时
        if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(levelData.Id) &&
            ProxyUser.Instance.GetNextLevelId(LevelSystemType.EliteLevel) != levelData.Id && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("前置关卡未通关");
            return;
        }

        // When stamina is short, UseTiLi opens the purchase prompt with TriggerGo1 as its callback
        // and returns false. After buying, the chain resumes from the attempts check.
        if (!EliteLevelBottomPanel.TiLi_Display.UseTiLi(TriggerGo1))
        {
            return;
        }

        TriggerGo1();
    }

    void TriggerGo1()
    {
        // No attempts left: after a purchase, the buy prompt continues with TriggerGo2, skipping
        // this check.
        if (_goLeftTimes <= 0)
        {
            var hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
            hudBuyTips.SetData(VipRefreshType.EliteBattleRefresh, _goLevelData.Id.ToString(), null, TriggerGo2);
            return;
        }

        TriggerGo2();
    }

    void TriggerGo2()
    {
        //设置Stage到Main的过程
        GameRunningData.Instance.BattleToMainHud = HudType.HudEliteLevel;
        var levelReadyHud = HudManager.Instance.OpenHud(HudType.HudLevelReady, false) as HudLevelReady;
        if (levelReadyHud != null)
        {
            // Remaining attempts are handed to the ready screen before SetData is called with the
            // level id.
            levelReadyHud.MopLeftNum = _goLeftTimes;
            levelReadyHud.SetData(_goLevelData.Id);
        }
    }
}
