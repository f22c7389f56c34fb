/*
 * Parameters for the attack buff, marked as a gain, with one integer percentage after the base
 * fields.
 */
using UnityEngine;

public class BuffAddAttackParam : BuffParamBase
{
    public int AddAttackRate;

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        GainBuff = true;
    }

    public override void Parse(string paramStr)
    {
        base.Parse(paramStr);
        // A missing field leaves the rate unchanged, but _flag still advances so any later field
        // keeps its position.
        if (_strs.Length > _flag)
        {
            AddAttackRate = int.Parse(_strs[_flag]);
        }
        _flag++;
    }

    public override string ToString()
    {
        string result = base.ToString();
        result += (";" + AddAttackRate);
        return result;
    }
}
