/*
 * One-shot attack: Trigger asks the caster's AttackPointCtrl for the characters hit at the attack
 * point whose id is the integer in AttackBehaviorParam, filtered by the segment's target type,
 * attacks each at its middle position, and ends within the same call. int.Parse throws if the
 * parameter is not an integer.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackBehaviorPoint : AttackBehaviorBase
{
    // 直接触发

    public AttackBehaviorPoint()
    {
    }

    public override void Trigger()
    {
        base.Trigger();

        CharacterBase attackCharacter = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;

        // 取得攻击范围内的人员
        List<CharacterBase> characters = attackCharacter.AttackPointCtrl.GetHitCharacters(int.Parse(_tranBehavior.SkillCompCtrl.Data.AttackBehaviorParam), CharacterManager.Instance.AllCharacters, (EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType);

        // A null or empty list attacks nobody, but End still runs.
        if (characters != null && characters.Count > 0)
        {
            for (int i = 0; i < characters.Count; i++)
            {
                Vector3 hitFxPos = characters[i].GetMiddlePosition();
                attackCharacter.Attack(characters[i], _tranBehavior.SkillCompCtrl, hitFxPos);
            }
        }
        End();
    }
}
