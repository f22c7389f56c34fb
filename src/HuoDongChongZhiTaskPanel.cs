/*
 * Second panel for the recharge activity, tagged ChongZhi. It initialises its DailyTaskPanel and
 * wires that panel's listeners. Each SetData refreshes the active-value panel and writes the
 * activity's start and end dates into a label.
 */
using UnityEngine;
using System;

public class HuoDongChongZhiTaskPanel : HuoDongSecondPanel 
{
    public DailyTaskPanel DailyTaskPanel;

    public UILabel HuoDongTimeLbl;

    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);
        _huoDongType = global::HuoDongType.ChongZhi;
        DailyTaskPanel.Init(manager);
    }

    public override void AddListener()
    {
        base.AddListener();
        DailyTaskPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        DailyTaskPanel.ReleaseListener();
    }

    public override void SetData()
    {
        base.SetData();
        if (DailyTaskPanel.DailyTaskActiveValuePanel != null)
        {
            DailyTaskPanel.DailyTaskActiveValuePanel.UpdateUI();
        }

        string time = ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ST.ToString() + " - " + ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ET.ToString();

        // Both dates are read through RecServerControl.AccumulateCharge.ActivityInfo, so that
        // chain must be set before this panel opens.
        DateTime sTimeDateTime = Convert.ToDateTime(ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ST);
        DateTime eTimeDateTime = Convert.ToDateTime(ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ET);

        // The [5bd202] tags colour each date and [-] ends the colour. Only year, month and day are
        // shown.
        HuoDongTimeLbl.text = "活动时间：" + "[5bd202]" + sTimeDateTime.Year + "年" + sTimeDateTime.Month + "月" + sTimeDateTime.Day + "日[-] 至 "
            + "[5bd202]" + eTimeDateTime.Year + "年" + eTimeDateTime.Month + "月" + eTimeDateTime.Day + "日[-]";
    }
}
