/*
 * Holds the speed-up percentage, read as the third semicolon field after duration and delay. If
 * that field is absent, the default of 10 stays. ToString appends the value after the base fields.
 */
using UnityEngine;

public class BuffAddSpeedParam : BuffParamBase
{
    public float AddSpeedValue = 10f;
    public BuffAddSpeedParam()
        : base()
    {
    }
    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        this.GainBuff = true;
    }

    public override void Parse(string paramStr)
    {
        base.Parse(paramStr);
        if (_strs.Length > _flag)
        {
            AddSpeedValue = float.Parse(_strs[_flag], System.Globalization.CultureInfo.InvariantCulture);
        }
        _flag++;
    }

    public override string ToString()
    {
        string s = base.ToString();
        s += ";" + AddSpeedValue.ToString();
        return s;
    }
}
