/*
 * Raises the character's attack by a percentage each time it triggers. OldAttack is multiplied by
 * (1 + _rate / 100) and truncated, and Attack is recomputed from it through the current fight mode
 * when one is active.
 */
using UnityEngine;

/*  由自己攻击触发
    格式：passiveskillstateaddattack;触发类型;攻击力%

    被动技能 攻击力增加
*/
public class PassiveSkillStateAddAttack : PassiveSkillState
{
    public PassiveSkillStateAddAttack()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.AddAttack;
    }

    public override void Trigger()
    {
        base.Trigger();
        // Multiplies the stored value, so repeated triggers compound: OldAttack 200 at 15% becomes
        // 230, then 264.
        _manager.Character.CharacterUnit.OldAttack = (int)(_manager.Character.CharacterUnit.OldAttack * (1 + _rate / 100f));
        if (FightManager.Instance.CurFightMode != null)
        {
            // Without an active fight mode, only OldAttack changes and Attack keeps its old value.
            _manager.Character.CharacterUnit.Attack = FightManager.Instance.CurFightMode.GetReallyAttack(_manager.Character, _manager.Character.CharacterUnit.OldAttack);
        }
    }
}
