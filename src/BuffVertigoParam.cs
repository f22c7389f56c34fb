/*
 * Parameters for the Vertigo buff: only the base duration and delay, with GainBuff set to false.
 */
using UnityEngine;

public class BuffVertigoParam : BuffParamBase
{
    public BuffVertigoParam()
        : base()
    {
    }

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        this.GainBuff = false;
    }

    public override string ToString()
    {
        string s = base.ToString();
        return s;
    }
}
