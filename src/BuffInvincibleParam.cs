/*
 * Parameters for the Invincible buff: only the base duration and delay, with GainBuff set to true.
 */
using UnityEngine;

public class BuffInvincibleParam : BuffParamBase
{
    public BuffInvincibleParam()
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
