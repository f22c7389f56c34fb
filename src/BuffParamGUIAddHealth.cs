using UnityEngine;

/// <summary>
/// Editor GUI of the heal-over-time buff's parameters.
/// </summary>
public class BuffParamGUIAddHealth : BuffParamGUIBase
{
    public override void Display(BuffParamBase param)
    {
        base.Display(param);
        BuffAddHealthParam p = param as BuffAddHealthParam;
        if (p != null)
        {
            p.AddHealthValue = FloatField("每次回血量", p.AddHealthValue);
            p.Interval = FloatField("回血间隔", p.Interval);
        }
    }
}
