/// <summary>
/// 每日任务
/// </summary>
public class HuoDongXingShouTaskPanel : HuoDongSecondPanel
{
    /// <summary>
    /// 每日任务
    /// </summary>
    public DailyTaskPanel DailyTaskPanel;

    /// <summary>
    /// The type is set after base.Init, and the daily task panel receives the HudHuoDong manager
    /// itself, not this panel.
    /// </summary>
    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);

        _huoDongType = HuoDongType.XinShou;

        DailyTaskPanel.Init(manager);
    }

    //添加监听
    public override void AddListener()
    {
        base.AddListener();

        DailyTaskPanel.AddListener();
    }

    //释放监听
    public override void ReleaseListener()
    {
        base.ReleaseListener();

        DailyTaskPanel.ReleaseListener();
    }

    public override void SetData()
    {
        base.SetData();

        // SetData refreshes only the active-value panel, and only when that panel is assigned.
        if (DailyTaskPanel.DailyTaskActiveValuePanel != null)
        {
            DailyTaskPanel.DailyTaskActiveValuePanel.UpdateUI();
        }
    }
}
