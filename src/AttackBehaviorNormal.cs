/*
 * Hits every Fighting character whose type the segment targets, either anywhere in the scene or
 * only within a range and depth of the caster. The parameter "range;last" sets this: when last is
 * false Trigger does one pass and ends; when true, Update repeats the pass each frame until
 * something else ends it. In ranged mode _hasTriggers keeps each character from being hit twice in
 * one activation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttackBehaviorNormal : AttackBehaviorBase
{
    // 直接触发
    // StringParam
    // 攻击范围

    private CharacterBase _attackChar;
    private SkillCompData _data;
    /// <summary>
    /// True keeps the attack running each Update until End is called from outside.
    /// </summary>
    private bool _last;
    /// <summary>
    /// Characters already hit in the current activation; only the ranged branch reads it, and
    /// Trigger and End start a fresh list.
    /// </summary>
    private List<CharacterBase> _hasTriggers;
    /// <summary>
    /// Range in hundredths of a unit; 0 means no limit.
    /// </summary>
    private int _attackRange;

    public AttackBehaviorNormal()
    {
    }

    public override void Trigger()
    {
        base.Trigger();
         
        _attackChar = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;
        _last = false;
        _data = _tranBehavior.SkillCompCtrl.Data;

        // e.g. "300;true" gives range 3.0 units and continuous mode; bool.Parse accepts
        // "true"/"false" in any case, and int.Parse throws on a non-numeric first field.
        string[] args = _data.AttackBehaviorParam.Split(';');
        if (args != null && args.Length >= 1)
        {
            _attackRange = int.Parse(args[0]);
        }
        if (args != null && args.Length >= 2)
        {
            _last = bool.Parse(args[1]);
        }
        _hasTriggers = new List<CharacterBase>();

        if (!_last)
        {
            Logic();
            End();
        }
    }

    public override void Update()
    {
        base.Update();

        if (_using && _last)
        {
            Logic();
        }
    }

    public void Logic()
    {
        // This branch ignores _hasTriggers, so in continuous mode every matching character is
        // attacked again each Update.
        if (_attackRange == 0)
        {
            // 不限攻击范围
            foreach (List<CharacterBase> characters in CharacterManager.Instance.AllCharacters.Values)
            {
                for (int i = 0; i < characters.Count; i++)
                {
                    if (characters[i].OneCharacterData.CharacterState != CharacterState.Fighting)
                    {
                        continue;
                    }
                    if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType, _attackChar.OneCharacterData.SceneCharacterData.CharacterType, characters[i].OneCharacterData.SceneCharacterData.CharacterType))
                    {
                        Vector3 hitFxPos = characters[i].GetMiddlePosition();
                        _attackChar.Attack(characters[i], _tranBehavior.SkillCompCtrl, hitFxPos);
                    }
                }
            }
        }
        else
        {
            foreach (List<CharacterBase> characters in CharacterManager.Instance.AllCharacters.Values)
            {
                for (int i = 0; i < characters.Count; i++)
                {
                    if (characters[i].OneCharacterData.CharacterState != CharacterState.Fighting)
                    {
                        continue;
                    }
                    if (_hasTriggers.Contains(characters[i]))
                    {
                        continue;
                    }
                    if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType, _attackChar.OneCharacterData.SceneCharacterData.CharacterType, characters[i].OneCharacterData.SceneCharacterData.CharacterType))
                    {
                        // Characters without a collider are skipped only in ranged mode.
                        if (!characters[i].CharacterData.HaveCollider)
                        {
                            continue;
                        }
                        float posZabs = Mathf.Abs(_attackChar.ReallyPosZ - characters[i].ReallyPosZ);
                        float distance = Vector2.Distance(_attackChar.GetPosition2D(), characters[i].GetPosition2D());
                        // AttackNormalAllDis bypasses both limits. Otherwise, with range 300 and
                        // depth 45, a target must be within 3.0 units in 2D and 0.3 in Z.
                        if (GameRunningData.Instance.AttackNormalAllDis || (posZabs <= (_tranBehavior.SkillCompCtrl.Data.AttackBehaviorDepth - 15) / 100f && distance <= _attackRange / 100f))
                        {
                            Vector3 hitFxPos = characters[i].GetMiddlePosition();
                            _attackChar.Attack(characters[i], _tranBehavior.SkillCompCtrl, hitFxPos);
                            _hasTriggers.Add(characters[i]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the hit list so a later activation can hit the same characters again.
    /// </summary>
    public override void End()
    {
        _hasTriggers = new List<CharacterBase>();
        base.End();
    }
}
