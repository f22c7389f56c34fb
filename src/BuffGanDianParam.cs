/*
 * Holds the damage percentage and tick interval as the third and fourth semicolon fields, after
 * duration and delay. ToString writes them back in the same order, and GainBuff is false for this
 * type.
 */
using UnityEngine;

public class BuffGanDianParam : BuffParamBase
{
    public float ReduceHealthValue = 10f;
    public float Interval = 1f;

    public BuffGanDianParam()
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
        // A missing field keeps its default while _flag still advances.
        if (_strs.Length > _flag)
        {
            ReduceHealthValue = float.Parse(_strs[_flag], System.Globalization.CultureInfo.InvariantCulture);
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
        s += ";" + ReduceHealthValue.ToString() + ";" + Interval.ToString();
        return s;
    }
}
