using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cinematic top and bottom bars: Bgs[0] at y 40 and Bgs[1] at y -40, with panel effects reset on
/// Init.
/// </summary>
public class HudPlotDirector : HudBase
{
    //The panel effects relation to bg showing and disappearing
    public List<PanelEffect> Effects;

    //0 :: top bg
    //1 :: bottom bg
    public List<GameObject> Bgs;

    public override void Init1()
    {
        base.Init1();

        Bgs[0].transform.localPosition = new Vector3(0, 40, 0);
        Bgs[1].transform.localPosition = new Vector3(0, -40, 0);
    }
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < Effects.Count; i++)
        {
            // Each effect is run with 0 at open to reset the bars.
            Effects[i].Do(0);
        }
    }
}
