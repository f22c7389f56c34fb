/// <summary>
/// 单一图片活动1面板
/// </summary>
public class HuoDongSinglePic1Panel : HuoDongSecondPanel
{
    /// <summary>
    /// 活动面板
    /// </summary>
    public HuoDongShowPanel HuoDongShowPanel;

    /// <summary>
    /// Sets the activity type before it is used as the tab key. The tab is relabelled with the
    /// first activity's title only when at least one activity exists; with none, the tab keeps its
    /// previous text and the show panel displays its empty notice.
    /// </summary>
    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);

        _huoDongType = HuoDongType.SingleHuoDong1;

        // Each single-picture panel asks Common.GetHuoDongs for its own list: this one passes 0,
        // the second panel 1 and the third 2.
        var huoDongs = Common.GetHuoDongs(true, 0);
        HuoDongShowPanel.Init(this, huoDongs);

        if (huoDongs.Count > 0)
        {
            _manager.SetTabTitle(_huoDongType, huoDongs[0].Title);
        }
    }

    /// <summary>
    /// Base teardown runs first, then the show panel gives its pooled picture panels back to the
    /// pool.
    /// </summary>
    public override void Return()
    {
        base.Return();

        HuoDongShowPanel.Return();
    }

    /// <summary>
    /// Forwards the open event to every picture panel the show panel has created.
    /// </summary>
    public override void OpenPanel()
    {
        base.OpenPanel();

        HuoDongShowPanel.OnOpenPanel();
    }
}

/// <summary>
/// 单一图片活动2面板
/// </summary>
public class HuoDongSinglePic2Panel : HuoDongSecondPanel
{
    /// <summary>
    /// 活动面板
    /// </summary>
    public HuoDongShowPanel HuoDongShowPanel;

    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);

        _huoDongType = HuoDongType.SingleHuoDong2;

        // The second argument 1 selects this panel's list; everything else matches the first
        // panel.
        var huoDongs = Common.GetHuoDongs(true, 1);
        HuoDongShowPanel.Init(this, huoDongs);

        if (huoDongs.Count > 0)
        {
            _manager.SetTabTitle(_huoDongType, huoDongs[0].Title);
        }
    }

    public override void Return()
    {
        base.Return();

        HuoDongShowPanel.Return();
    }

    public override void OpenPanel()
    {
        base.OpenPanel();

        HuoDongShowPanel.OnOpenPanel();
    }
}

/// <summary>
/// 单一图片活动3面板
/// </summary>
public class HuoDongSinglePic3Panel : HuoDongSecondPanel
{
    /// <summary>
    /// 活动面板
    /// </summary>
    public HuoDongShowPanel HuoDongShowPanel;

    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);

        _huoDongType = HuoDongType.SingleHuoDong3;

        // The second argument 2 selects this panel's list.
        var huoDongs = Common.GetHuoDongs(true, 2);
        HuoDongShowPanel.Init(this, huoDongs);

        if (huoDongs.Count > 0)
        {
            _manager.SetTabTitle(_huoDongType, huoDongs[0].Title);
        }
    }

    public override void Return()
    {
        base.Return();

        HuoDongShowPanel.Return();
    }

    public override void OpenPanel()
    {
        base.OpenPanel();

        HuoDongShowPanel.OnOpenPanel();
    }
}
