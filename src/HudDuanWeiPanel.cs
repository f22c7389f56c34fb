/// <summary>
/// The duel's tier list (HudType.HudDuanWeiPanel, opened by BattleReadyInfoPanel.OpenDuanWeiPanel): a hud around a
/// DuanWeiPanel, filled when the hud opens.
/// </summary>
public class HudDuanWeiPanel : HudBase
{
    public DuanWeiPanel DuanWeiPanel;

    public override void Init()
    {
        base.Init();
        DuanWeiPanel.Init();
    }
}
