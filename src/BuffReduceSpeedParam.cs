/*
 * Holds the slow percentage, read as the third semicolon field after duration and delay. If it is
 * absent, the default of 10 stays. GainBuff is false for this type, and ToString appends the value
 * after the base fields.
 */
using UnityEngine;

public class BuffReduceSpeedParam : BuffParamBase
{
    public float ReduceSpeedValue = 10f;
    public BuffReduceSpeedParam()
        : base()
    {
    }
    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        this.GainBuff = false;
    }

    public override void Parse(string paramStr)
    {
        base.Parse(paramStr);
        if (_strs.Length > _flag)
        {
            ReduceSpeedValue = float.Parse(_strs[_flag], System.Globalization.CultureInfo.InvariantCulture);
        }
        _flag++;
    }

    public override string ToString()
    {
        string s = base.ToString();
        s += ";" + ReduceSpeedValue.ToString();
        return s;
    }
}
