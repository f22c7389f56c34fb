/*
 * Story plot: once the base trigger accepts the id, it opens the story HUD and hands itself to it;
 * ending is left to the base.
 */
using UnityEngine;
using DG.Tweening;

public class PlotStory : PlotBase
{
    public PlotStory()
    {

    }
    public override void Init(string param = "")
    {
        base.Init(param);
        _plotType = PlotType.PlotStory;
    }


    public override bool Trigger(int plotId,Callback endCallback)
    {
        if (base.Trigger(plotId,endCallback))
        {
            // The opened HUD is cast to HudPlotStory and is given this plot to run.
            HudPlotStory hud = HudManager.Instance.OpenHud(HudType.HudPlotStory, true) as HudPlotStory;
            hud.TriggerPlot(this);
            return true;
        }
        else
        {
            return false;
        }
    }



    public override void End()
    {
        base.End();
    }
}
