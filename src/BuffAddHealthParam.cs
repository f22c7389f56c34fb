/*
 * Holds the heal percentage and tick interval as the third and fourth semicolon fields, after the
 * base duration and delay. ToString writes them back in the same order.
 */
using UnityEngine;

public class BuffAddHealthParam : BuffParamBase
{
    public float AddHealthValue = 10f;
    public float Interval = 1f;

    public BuffAddHealthParam()
        : base()
    {
    }

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        // GainBuff is true for this type.
        this.GainBuff = true;
    }

    public override void Parse(string paramStr)
    {
        base.Parse(paramStr);
        // A missing field keeps its default, but _flag still advances, so later fields keep their
        // positions.
        if (_strs.Length > _flag)
        {
            AddHealthValue = float.Parse(_strs[_flag], System.Globalization.CultureInfo.InvariantCulture);
        }
        _flag++;
        if (_strs.Length > _flag)
        {
            Interval = float.Parse(_strs[_flag], System.Globalization.CultureInfo.InvariantCulture);
        }
        _flag++;
    } 

    public override string ToString()
    {
        string s = base.ToString();
        s += ";" + AddHealthValue.ToString() + ";" + Interval.ToString();
        return s;
    }
}
