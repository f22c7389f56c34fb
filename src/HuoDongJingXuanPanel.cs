/*
 * Second panel for the picture-show activity. Init passes every activity from
 * Common.GetHuoDongs(false, -1) to HuoDongShowPanel, and this panel forwards opening and Return to
 * it.
 */
using UnityEngine;

public class HuoDongJingXuanPanel : HuoDongSecondPanel 
{
    public HuoDongShowPanel HuoDongShowPanel;

    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);
        _huoDongType = global::HuoDongType.HuoDongShowPic;
        HuoDongShowPanel.Init(this, Common.GetHuoDongs(false, -1));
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
