/*
 * Left side of the 3v3 ready screen: daily and weekly reward tips, the season number label, a rule
 * panel, buttons that open award HUDs, and a slide-in of the dueling competition panel.
 * AddListener and ReleaseListener register and remove the same handlers, so they should be called
 * in pairs. UpdateUI refreshes both tips and the season label, and the PVPMRT_UPDATA broadcast
 * refreshes the label again whenever new rank data arrives.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleReadyLeftPanel : MonoBehaviour
{
    public GameObject RulePanel;

    private Hud3vs3Ready _manager;

    public PvpRewardTip DailyPvpRewardTip;
    public PvpRewardTip WeekPvpRewardTip;

    public UILabel SeasonCountLbl;

    public void Init(Hud3vs3Ready manager)
    {
        _manager = manager;

        // The rule panel starts hidden on each Init and is only shown through OpenRuleInstruction.
        RulePanel.SetActive(false);
    }

    public void AddListener()
    {
        // The same RefreshMrtData method group is passed here and in ReleaseListener, so removal
        // matches this registration.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.PVPMRT_UPDATA.ToString(), RefreshMrtData);

        DailyPvpRewardTip.AddListener();
        WeekPvpRewardTip.AddListener();
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PVPMRT_UPDATA.ToString(), RefreshMrtData);

        DailyPvpRewardTip.ReleaseListener();
        WeekPvpRewardTip.ReleaseListener();
    }

    public void UpdateUI()
    {
        DailyPvpRewardTip.UpdateUI();
        WeekPvpRewardTip.UpdateUI();

        RefreshMrtData();
    }

    /// <summary>
    /// Holds the ranklist keys in enumeration order. _seasonIndex stays -1 until data arrives and
    /// then points at the last key.
    /// </summary>
    List<int> _seasonIds = new List<int>();
    int _seasonIndex = -1;

    void RefreshMrtData()
    {
        if (ProxyUser.Instance.RecGetMrtData != null &&
                ProxyUser.Instance.RecGetMrtData.ranklist != null &&
                ProxyUser.Instance.RecGetMrtData.ranklist.Count > 0)
        {
            // The list is rebuilt from scratch on each refresh, so keys from earlier data don't
            // pile up.
            _seasonIds.Clear();
            foreach (var item in ProxyUser.Instance.RecGetMrtData.ranklist)
            {
                _seasonIds.Add(item.Key);
            }
            _seasonIndex = _seasonIds.Count - 1;
            // The last key in the ranklist is treated as the current season and shown one-based,
            // so key 0 displays as season 1; an empty ranklist leaves the label as it is.
            SeasonCountLbl.text = "(第" + (_seasonIds[_seasonIndex] + 1) + "赛季)";
        }
    }

    public void UpdateWeekRewardTipsDisplay()
    {
        Dictionary<int, int> ss = ProxyUser.Instance.RecPVPInfo.pvpinfo.flag;
    }

    public void OpenDailyAwards()
    {
        // Both award buttons open the same award HUD and differ only in the award type passed to
        // SetData.
        HudPvpAward hud = HudManager.Instance.OpenHud(HudType.HudPvpAward, true) as HudPvpAward;
        hud.SetData(PVP_AWARD_TYPE.Daily);
    }

    public void OpenWeekAwards()
    {
        HudPvpAward hud = HudManager.Instance.OpenHud(HudType.HudPvpAward, true) as HudPvpAward;
        hud.SetData(PVP_AWARD_TYPE.Week);
    }

    public void OpenDuelingCompetition()
    {
        // The competition panel is activated and filled first. Then Battle3vs3Root slides to x
        // -900 over 0.3 s, and the competition panel slides to x 0 after a 0.1 s delay, so the two
        // moves overlap.
        _manager.HudDuelingCompetition.gameObject.SetActive(true);
        _manager.HudDuelingCompetition.OpenSeasonAwardPanel();
        _manager.Battle3vs3Root.transform.DOLocalMoveX(-900, 0.3f);
        _manager.HudDuelingCompetition.transform.DOLocalMoveX(0, 0.3f).SetDelay(0.1f);
    }

    public void OpenRuleInstruction()
    {
        RulePanel.SetActive(true);
    }

    public void CloseRuleInstruction()
    {
        RulePanel.SetActive(false);
    }
}
