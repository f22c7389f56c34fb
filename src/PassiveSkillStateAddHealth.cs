/*
 * Raises maximum health by _rate percent from the fight mode's base maximum, recomputes the
 * effective maximum, and refills current health to it.
 */
using UnityEngine;

/*  由自己攻击触发
    格式：passiveskillstateaddhealth;触发类型;血量%

    被动技能 血量增加
*/
public class PassiveSkillStateAddHealth : PassiveSkillState
{
    public PassiveSkillStateAddHealth()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.AddHealth;
    }

    public override void Trigger()
    {
        base.Trigger();

        // Base 1000 at 10% gives MaxOldHealth 1100; repeats recompute from 1000 and so do not
        // stack.
        _manager.Character.CharacterUnit.MaxOldHealth = (int)(FightManager.Instance.CurFightMode.GetMaxHealth(_manager.Character) * (1 + _rate / 100f));
        _manager.Character.CharacterUnit.MaxHealth = FightManager.Instance.CurFightMode.GetReallyMaxHealth(_manager.Character, _manager.Character.CharacterUnit.MaxOldHealth);
        // Every trigger also fully heals the character.
        _manager.Character.CharacterUnit.CurHealth = _manager.Character.CharacterUnit.MaxHealth;
    }
}
