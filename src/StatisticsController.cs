/*
 * Tracks a character's energy and per-skill damage and healing totals. Energy values are pushed to
 * the current fight mode, and damage is summed across skills on request.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 统计数据
/// </summary>
public class StatisticsController
{
    /// <summary>
    /// 角色行为数据
    /// </summary>
    private CharacterBase _character;
    /// <summary>
    /// 记录该技能Id下的伤害
    /// </summary>
    private Dictionary<int, Statistics> _statisticsDatas;

    /// <summary>
    /// Local energy count. SetEnergePoint only forwards a value and does not change it, so only
    /// AddEnergePoint or the setter move it.
    /// </summary>
    private int _curEnerge = 0;

    private int _curSkillId = 0;
    public int CurEnerge
    {
        get { return _curEnerge; }
        set { _curEnerge = value; }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(CharacterBase character)
    {
        _character = character;

        _statisticsDatas = new Dictionary<int, Statistics>();
        SetEnergePoint(0);
        _curSkillId = 0;
    }

    /// <summary>
    /// Does nothing when no fight mode is active.
    /// </summary>
    public void SetEnergePoint(int value)
    {
        if(FightManager.Instance.CurFightMode != null)
            FightManager.Instance.CurFightMode.SetEnergePoint(_character, value);
    }

    public void AddEnergePoint(int addValue)
    {
        _curEnerge += addValue;
        SetEnergePoint(_curEnerge);
    }

    /// <summary>
    /// 技能结束
    /// </summary>
    public void OnEndSkill()
    {
        _curSkillId = 0;
    }

    /// <summary>
    /// 处理统计
    /// </summary>
    public void HandleStatistics(int skillId, int damage)
    {
        _curSkillId = skillId;
        if (!_statisticsDatas.ContainsKey(skillId))
        {
            _statisticsDatas.Add(skillId, new Statistics());
        }
        //伤害值传正数
        if (damage > 0)
        {
            _statisticsDatas[skillId].AddHealth += damage;
        }
        else
        {
            _statisticsDatas[skillId].Damage += damage;
        }
    }

    /// <summary>
    /// Damage totals are stored as negatives; -30 and -20 sum to -50, which is returned as 50.
    /// </summary>
    public int GetAllDamage()
    {
        int allDamage = 0;
        foreach(KeyValuePair<int,Statistics> temp in _statisticsDatas)
        {
            allDamage += temp.Value.Damage;
        }
        return Mathf.Abs(allDamage);
    }
}

public class Statistics
{
    /// <summary>
    /// 伤害
    /// </summary>
    public int Damage;
    /// <summary>
    /// 加血量
    /// </summary>
    public int AddHealth;
}
