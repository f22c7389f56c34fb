/*
 * Video plot that only sets its type on Init; everything else comes from PlotBase.
 */
using UnityEngine;

public class PlotVideo : PlotBase
{

    public PlotVideo()
    {

    }
    public override void Init(string param = "")
    {
        base.Init(param);
        _plotType = PlotType.PlotVideo;
    }
}
