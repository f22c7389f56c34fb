/*
 * Parameters for the BaTi buff: only the base duration and delay, with GainBuff set to true.
 */
using UnityEngine;

public class BuffBaTiParam : BuffParamBase
{
    public BuffBaTiParam()
        : base()
    {
    }

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        this.GainBuff = true;
    }

    public override string ToString()
    {
        string s = base.ToString();
        return s;
    }
}
