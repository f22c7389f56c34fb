using UnityEngine;

/// <summary>
/// Editor GUI of the attack-up buff's parameters.
/// </summary>
public class BuffParamGUIAddAttack : BuffParamGUIBase
{
    public override void Display(BuffParamBase param)
    {
        base.Display(param);
        BuffAddAttackParam p = param as BuffAddAttackParam;
        if (p != null)
        {
            p.AddAttackRate = IntField("攻击增加比例", p.AddAttackRate);
        }
    }
}
