/*
 * Hits the characters currently inside the caster's skill collider, as listed by
 * ColliderCtrl.GetTriggers. With parameter 1 it hits all of them once during Trigger and ends at
 * once; with any other value it stays in use, and ColliderLogic must be called to hit whoever is
 * inside at that moment. Each hit is filtered by depth and target type, and the hit-effect point
 * is placed between the collider and the target. Clone gives a shallow member copy of an instance.
 */
using System;
using UnityEngine;

public class AttackBehaviorCollider : AttackBehaviorBase, ICloneable
{
    // 碰撞盒
    // StringParam
    private int colliderType;   //1:触发

    private CharacterBase _attackChar;

    public AttackBehaviorCollider()
    {
    }

    object ICloneable.Clone()
    {
        return this.Clone();
    }

    public override void Trigger()
    {
        base.Trigger();
        _attackChar = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;
        // AttackBehaviorParam must be a plain integer; int.Parse throws otherwise.
        colliderType = int.Parse(_tranBehavior.SkillCompCtrl.Data.AttackBehaviorParam);

        if (colliderType == 1)
        {
            foreach (CharacterBase character in _attackChar.ColliderCtrl.GetTriggers())
            {
                HitCallback(character);
            }
            End();
        }
    }

    /// <summary>
    /// Has no duplicate tracking, so each call attacks every character still inside the collider
    /// again.
    /// </summary>
    public void ColliderLogic()
    {
        foreach (CharacterBase character in _attackChar.ColliderCtrl.GetTriggers())
        {
            HitCallback(character);
        }
    }

    public void HitCallback(CharacterBase character)
    {
        // Same depth rule as the bullet, measured from the caster: depth 45 allows a Z gap of 0.3.
        if (Mathf.Abs(character.ReallyPosZ - _attackChar.ReallyPosZ) > (_tranBehavior.SkillCompCtrl.Data.AttackBehaviorDepth - 15) / 100f)
        {
            return;
        }

        if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType, _attackChar.OneCharacterData.SceneCharacterData.CharacterType, character.OneCharacterData.SceneCharacterData.CharacterType))
        {            
            // Interpolates from the target's middle toward the last collider position by
            // HitEffectPosParam: 0 gives the target middle, 1 the collider position, 0.5 halfway.
            Vector3 targetPoint = (_attackChar.ColliderCtrl.LastSkillColPos - character.GetMiddlePosition()) * _tranBehavior.SkillCompCtrl.Data.HitEffectPosParam + character.GetMiddlePosition();
            _attackChar.Attack(character, _tranBehavior.SkillCompCtrl, targetPoint);
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// MemberwiseClone copies fields only, so the clone shares the same transition behavior and
    /// attacker references.
    /// </summary>
    public AttackBehaviorCollider Clone()
    {
        return (AttackBehaviorCollider)base.MemberwiseClone();
    }
}
