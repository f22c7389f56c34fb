/*
 * Second panel for the MeiRiTask activity. It initialises its DailyTaskPanel and wires that
 * panel's listeners. On every SetData, which OpenPanel calls, it refreshes the active-value panel
 * if one is assigned.
 */
using UnityEngine;

public class HuoDongMeiRiTaskPanel : HuoDongSecondPanel 
{
    public DailyTaskPanel DailyTaskPanel;

    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);
        _huoDongType = global::HuoDongType.MeiRiTask;
        // The task list follows the DailyTaskPanel's own DailyTaskType field, not this panel's
        // type.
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
    }
}
