/// <summary>
/// 对话剧情
/// </summary>
public class PlotDialog : PlotBase
{

    /// <summary>
    /// Init must run before Trigger: base Init sets _param, and the type set here decides which
    /// plot data Trigger loads.
    /// </summary>
    public override void Init(string param = "")
    {
        base.Init(param);
        _plotType = PlotType.PlotDialog;
    }
    /// <summary>
    /// 触发剧情
    /// </summary>
    /// <param name="plotId">剧情ID</param>
    /// <param name="endCallback">剧情执行完之后回调</param>
    public override bool Trigger(int plotId, Callback endCallback)
    {
        if (base.Trigger(plotId, endCallback))
        {
            //开启剧情对话界面	
            HudPlotDialog hud = HudManager.Instance.OpenHud(HudType.HudPlotDialog, true, null, true) as HudPlotDialog;
            hud.TriggerPlot(this);

            // Options are matched as substrings of _param, so "NoMask" and "CanNotClick" can be
            // combined.
            if (_param.Contains("NoMask"))
            {
                hud.SetMaskActive(false);
            }

            if (_param.Contains("CanNotClick"))
            {
                hud.SetClickEnable(false);
            }

            return true;
        }
        return false;
    }

    public override bool Trigger(System.Collections.Generic.List<PlotDataBase> plotDatas, Callback endCallback)
    {
        return base.Trigger(plotDatas, endCallback);
    }

    public override void End()
    {
        base.End();
    }
}
