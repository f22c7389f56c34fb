using UnityEngine;

/// <summary>
/// Editor GUI of the electric shock buff's parameters.
/// </summary>
public class BuffParamGUIGanDian : BuffParamGUIBase
{
    public override void Display(BuffParamBase param)
    {
        base.Display(param);
        BuffGanDianParam p = param as BuffGanDianParam;
        if (p != null)
        {
            p.ReduceHealthValue = FloatField("每次掉血量", p.ReduceHealthValue);
            p.Interval = FloatField("掉血间隔", p.Interval);
        }
    }
}
