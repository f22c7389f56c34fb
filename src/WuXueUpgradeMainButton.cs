/*
 * A main button for the level-upgrade entry. It ignores clicks until SetManager supplies a panel
 * with technique data, and it shows a learn-first tip instead of the base click while that
 * technique's Step is 0.
 */
using UnityEngine;

public class WuXueUpgradeMainButton : MainButton
{
    private WuXueMiddlePanel _manager;

    // Use this for initialization
    public void SetManager(WuXueMiddlePanel manager)
    {
        _manager = manager;
    }

    public override void OnClick()
    {
        if (_manager == null)
        {
            return;
        }

        if (_manager.WuGongData == null)
        {
            return;
        }
        
        if (_manager.WuGongData.Step == 0)
        {
            HudTips.Instance.PlayTip("请先学习", 1f, 0f);
            return;
        }
        base.OnClick();
    }

}
