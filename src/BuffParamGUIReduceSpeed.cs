using UnityEngine;

/// <summary>
/// Editor GUI of the slow buff's parameters.
/// </summary>
public class BuffParamGUIReduceSpeed : BuffParamGUIBase
{
    public override void Display(BuffParamBase param)
    {
        base.Display(param);
        BuffReduceSpeedParam p = param as BuffReduceSpeedParam;
        if (p != null)
        {
            p.ReduceSpeedValue = FloatField("减速值", p.ReduceSpeedValue);
        }
    }
}
