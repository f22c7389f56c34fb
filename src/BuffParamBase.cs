/*
 * Base parameters for every buff type: a duration and a delay read from a semicolon-separated
 * string, plus a GainBuff flag that subclasses set in Init. Parse leaves _strs and _flag just past
 * its two fields. Subclass Parse methods continue reading from that point.
 */
using UnityEngine;

public class BuffParamBase
{
    // 持续时间
    public float BuffTime = 0;
    // 延时时间
    public float DelayTime = 0;
    protected string[] _strs;
    /// <summary>
    /// Index of the next field to read.
    /// </summary>
    protected int _flag = 0;

    protected BuffType _buffType;
    public bool GainBuff = false;
    public BuffParamBase()
    {
    }
    public BuffType BuffType
    {
        get { return _buffType; }
    }

    public virtual void Init(BuffType buffType)
    {
        _buffType = buffType;
    }

    public override string ToString()
    {
        return BuffTime.ToString() + ";" + DelayTime.ToString();
    }

    public virtual void Parse(string paramStr)
    {
        _strs = paramStr.Split(new char[] { ';' });
        _flag = 0;
        if (_strs.Length > _flag)
        {
            BuffTime = float.Parse(_strs[_flag], System.Globalization.CultureInfo.InvariantCulture);
        }
        _flag++;
        if (_strs.Length > _flag)
        {
            DelayTime = float.Parse(_strs[_flag], System.Globalization.CultureInfo.InvariantCulture);
        }
        _flag++;
    } 
}
