/*
 * Raises the character's defence by _rate percent, and only while a fight mode is active.
 */
using UnityEngine;

/*  由自己攻击触发
    格式：passiveskillstateadddefence;触发类型;防御力%

    被动技能 防御力增加
*/
public class PassiveSkillStateAddDefence : PassiveSkillState
{
    public PassiveSkillStateAddDefence()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.AddDefence;
    }

    public override void Trigger()
    {
        base.Trigger();
        if (FightManager.Instance.CurFightMode != null)
        {
            // Scales the live Defence value itself, so repeats compound: 100 at 20% becomes 120,
            // then 144; with no fight mode nothing changes.
            _manager.Character.CharacterUnit.Defence = (int)(_manager.Character.CharacterUnit.Defence * (1 + _rate / 100f));
        }
    }
}
