/*
 * Raises attack, defence and maximum health by their own percentages, read from parameters 2, 3
 * and 4. Attack and defence follow the same rules as the single-stat states, while health is
 * rebuilt from the fight mode's base maximum and then fully refilled.
 */
using UnityEngine;

/*  由自己攻击触发
    格式：passiveskillstateaddgfx;触发类型;攻击力%;防御力%;血量% 

    被动技能 
    攻击力，防御力，血量增加
*/
public class PassiveSkillStateAddGFX : PassiveSkillState
{
    /// <summary>
    /// Percent bonuses parsed in Init; a field whose text is not an integer is set to 0 by
    /// TryParse.
    /// </summary>
    private int _addGong;
    private int _addFang;
    private int _addXue;

    public PassiveSkillStateAddGFX()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.AddGFX;

        _addGong = 0;
        _addFang = 0;
        _addXue = 0;
        // With fewer than five parameters all three bonuses stay 0, and Trigger still resets
        // health to full.
        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _addGong);
            int.TryParse(_params[3], out _addFang);
            int.TryParse(_params[4], out _addXue);
        }
    }

    public override void Trigger()
    {
        base.Trigger();
        // Compounds on every trigger, as in PassiveSkillStateAddAttack.
        _manager.Character.CharacterUnit.OldAttack = (int)(_manager.Character.CharacterUnit.OldAttack * (1 + _addGong / 100f));
        if (FightManager.Instance.CurFightMode != null)
        {
            _manager.Character.CharacterUnit.Attack = FightManager.Instance.CurFightMode.GetReallyAttack(_manager.Character, _manager.Character.CharacterUnit.OldAttack);
        }

        if (FightManager.Instance.CurFightMode != null)
        {
            _manager.Character.CharacterUnit.Defence = (int)(_manager.Character.CharacterUnit.Defence * (1 + _addFang / 100f));
        }

        // Starts from GetMaxHealth rather than the current maximum, so repeats do not compound:
        // base 1000 at 10% always gives 1100.
        _manager.Character.CharacterUnit.MaxOldHealth = (int)(FightManager.Instance.CurFightMode.GetMaxHealth(_manager.Character) * (1 + _addXue / 100f));
        _manager.Character.CharacterUnit.MaxHealth = FightManager.Instance.CurFightMode.GetReallyMaxHealth(_manager.Character, _manager.Character.CharacterUnit.MaxOldHealth);
        // Current health is set to the new maximum, fully healing the character on every trigger.
        _manager.Character.CharacterUnit.CurHealth = _manager.Character.CharacterUnit.MaxHealth;
    }
}
