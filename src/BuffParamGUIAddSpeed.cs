using UnityEngine;

/// <summary>
/// Editor GUI of the speed-up buff's parameters.
/// </summary>
public class BuffParamGUIAddSpeed : BuffParamGUIBase
{
    public override void Display(BuffParamBase param)
    {
        base.Display(param);
        BuffAddSpeedParam p = param as BuffAddSpeedParam;
        if (p != null)
        {
            p.AddSpeedValue = FloatField("加速值", p.AddSpeedValue);
        }
    }
}
