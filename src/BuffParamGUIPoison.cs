using UnityEngine;

/// <summary>
/// Editor GUI of the poison buff's parameters.
/// </summary>
public class BuffParamGUIPoison : BuffParamGUIBase
{
    public override void Display(BuffParamBase param)
    {
        base.Display(param);
        BuffPoisonParam p = param as BuffPoisonParam;
        if (p != null)
        {
            p.ReduceHealthValue = FloatField("每次掉血量", p.ReduceHealthValue);
            p.Interval = FloatField("掉血间隔", p.Interval);
        }
    }
}
