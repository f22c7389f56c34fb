/*
 * Fills the player's PVP summary labels (tier name, rank, points, matches, wins, win rate and tier
 * icon) from ProxyUser.Instance.RecPVPInfo. It also shows the days left in the current calendar
 * month, which it uses as the season, taken from server time.
 */
using System;
using UnityEngine;

public class BattleReadyInfoPanel : MonoBehaviour
{
    public UILabel level;
    public UILabel rank;
    public UILabel point;
    public UILabel fightnum;
    public UILabel winnum;
    public UILabel WinRate;

    public Transform DuanWeiItemRoot;
    private DuanWeiItem _duanWeiItem;

    private int _leftDays;

    public UILabel ThisSeasonDaysLeft;

    public void Init(Hud3vs3Ready manager)
    {
        UpdateUI();

    }

    public void UpdateUI()
    {
        // Until PVP info has arrived, nothing is written, so the labels keep their previous text.
        if (ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }

        // The tier data is looked up from the point total, and both the tier name and the icon
        // come from it.
        ParagraphData data = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
        level.text = data.AwardName;
        rank.text = string.Format("第{0}名", ProxyUser.Instance.RecPVPInfo.pvpinfo.rank);
        point.text = string.Format("积分：{0}", ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
        fightnum.text = string.Format("{0}场", ProxyUser.Instance.RecPVPInfo.pvpinfo.total);
        winnum.text = string.Format("{0}场", ProxyUser.Instance.RecPVPInfo.pvpinfo.win);

        // With zero matches the rate is shown as 0% so there is no division by zero.
        if (ProxyUser.Instance.RecPVPInfo.pvpinfo.total == 0)
        {
            WinRate.text = string.Format("{0}%", 0);
        }
        else
        {
            // The percentage is truncated, not rounded: 2 wins out of 3 gives 66.67, which shows
            // as 66%.
            WinRate.text = String.Format("{0}%", (int)((float)ProxyUser.Instance.RecPVPInfo.pvpinfo.win / (float)ProxyUser.Instance.RecPVPInfo.pvpinfo.total * 100));
        }


        Common.CreateDuanWeiIcon(data, DuanWeiItemRoot, ref _duanWeiItem);
        CalDaysLeft();
    }

    public void OpenDuanWeiPanel()
    {
        HudManager.Instance.OpenHud(HudType.HudDuanWeiPanel);
    }

    public void CalDaysLeft()
    {
        DateTime time = ServerTime.Instance.GetTime();
        int days = DateTime.DaysInMonth(time.Year, time.Month);
        // Today counts as a remaining day: on day 30 of a 30-day month this gives 30 - 30 + 1 = 1.
        _leftDays = days - time.Day + 1;

        if (_leftDays < 0)
        {
            _leftDays = 0;
        }

        // The bracketed hex codes are NGUI color tags, and [-] ends each colored run.
        ThisSeasonDaysLeft.text = "[623323]距本赛季结束还有[-][ef1e02]" + _leftDays + "[-][623323]天[-]";
    }

    public void End()
    {
    }
}
