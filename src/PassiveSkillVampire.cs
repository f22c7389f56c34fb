/*
 * Lifesteal: after a successful base trigger it heals the attacker by _rate percent of the damage
 * dealt, capped at maximum health, then ends. For example, 200 damage at 10% heals 20; at 990/1000
 * health the new value is capped to 1000, while 20 is still passed as the heal amount.
 */
using UnityEngine;

/*  由自己攻击触发
    格式：passiveskillvampire;触发类型;吸血比率%

    被动技能 吸血
*/
public class PassiveSkillVampire : PassiveSkillAttack
{
    private int _healAmount;
    private int _newHealth;

    public PassiveSkillVampire()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Vampire;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage)
    {
        if (!base.Trigger(defenceCharacter, ref attackDamage))
        {
            return false;
        }

        // Abs keeps the heal non-negative even if the damage value is negative.
        _healAmount = Mathf.Abs((int)(attackDamage * (_rate / 100.0f)));
        _newHealth = _healAmount + _manager.Character.CharacterUnit.CurHealth;
        if (_newHealth > _manager.Character.CharacterUnit.MaxHealth)
        {
            _newHealth = _manager.Character.CharacterUnit.MaxHealth;
        }
        _manager.Character.UpdateHealth(_newHealth, _healAmount);

        // Marks the state used and ends it in the same call, so each successful trigger is handled
        // completely here.
        _using = true;
        End();

        return true;
    }
}
