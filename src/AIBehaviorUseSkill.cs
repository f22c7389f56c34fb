/*
 * Picks a skill in Trigger, then drives it in Update. Update moves the character toward the
 * character GetNearestCharacter returned until it is in the skill's range, optionally faces it,
 * and fires the skill through SkillCtrl. Each finished skill calls EndSkillCallback, which steps
 * through the normal-skill combo list and ends the behaviour when the chain stops.
 * _curTriggerSkillId and _hitSuccess pass the last fired skill and whether it hit between
 * TriggerSkill, OnHitSuccess and EndSkillCallback.
 */
using UnityEngine;

public class AIBehaviorUseSkill : AIBehaviorBase
{
    SkillData _skillData;
    AIBehaviorParamUseSkill _paramP;
    CharacterBase _target;
    Vector3 _dir;
    private bool _first;
    /// <summary>
    /// Stays false until TriggerSkill has fired a skill for this trigger. Update uses it to switch
    /// from the approach phase to waiting for the skill to finish.
    /// </summary>
    private bool _triggerInitSkill;

    private int _curTriggerSkillId;
    private bool _hitSuccess;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _triggerInitSkill = false;
        _paramP = _stateParam as AIBehaviorParamUseSkill;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _triggerInitSkill = false;
            _target = CharacterManager.Instance.GetNearestCharacter(_character, false);
            _paramP = _stateParam as AIBehaviorParamUseSkill;
            // In Clever mode, the skill is chosen from the character's own skills and written back
            // into _paramP.SkillId, so the parameter object keeps the last choice. The OnlySkill
            // flags are checked in the order 1, 2, 3. OnlyNormalSkill leaves canUseSkillId at 0.
            if (_paramP.Clever)
            {
                int canUseSkillId = 0;
                if (_paramP.OnlySkill1)
                {
                    canUseSkillId = _character.SkillCtrl.GetSkillIdByIndex(0, _paramP.IgnoreCD);
                }
                else if (_paramP.OnlySkill2)
                {
                    canUseSkillId = _character.SkillCtrl.GetSkillIdByIndex(1, _paramP.IgnoreCD);
                }
                else if (_paramP.OnlySkill3)
                {
                    canUseSkillId = _character.SkillCtrl.GetSkillIdByIndex(2, _paramP.IgnoreCD);
                }
                else if(!_paramP.OnlyNormalSkill)
                {
                    canUseSkillId = _character.SkillCtrl.GetLastCanUseSkillId(_paramP.IgnoreCD);
                }
                // 0 means no skill was found, so the first normal skill is used instead. With no
                // normal skills, SkillId becomes 0 and is looked up like any other id.
                if (canUseSkillId == 0)
                {
                    if (_character.SkillCtrl.NormalSkillIds.Length > 0)
                    {
                        _paramP.SkillId = _character.SkillCtrl.NormalSkillIds[0];
                    }
                    else
                    {
                        _paramP.SkillId = canUseSkillId;
                    }
                }
                else
                {
                    _paramP.SkillId = canUseSkillId;
                }

                _skillData = DataManager.SkillData.GetObject(_paramP.SkillId);
            }
            else if(!_paramP.IgnoreCD && _character.SkillCtrl.IsCoolDown(_paramP.SkillId))
            {      
                _skillData = null;
            }
            else
            {
                _skillData = DataManager.SkillData.GetObject(_paramP.SkillId);
            }

            // A missing or cooling-down skill ends the behaviour, but Trigger still returns true,
            // as it does after the pause check below.
            if (_skillData == null)
            {
                End(false);
                return true;
            }

            if (FightManager.Instance.CurFightMode != null)
            {
                // In these fight states, the skill is dropped unless a directed plot is running.
                if(FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause
                    || FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.Over
                    || FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.ReadyOver
                    || FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.FightBtnPause)
                {
                    if (PlotManager.Instance.CurPlotType == PlotType.PlotDirector)
                    {
                        //剧情阻止战斗时不阻止技能
                    }
                    else
                    {
                        End(false);
                        return true;
                    }
                }
            }

            return true;
        }

        return false;
    }

    public override void Update()
    {
        base.Update();

        if (!Using)
        {
            return;
        }

        // Hit reactions pause the behaviour, except for skill id 100, which keeps running and
        // reaches the CanShanShen check below.
        if (_character.CurHitBehavior != null && _paramP.SkillId != 100)
        {
            return;
        }

        if(_character == null)
        {
            End(true);
            return;
        }

        if(_paramP.OnlyOnce && _first)
        {
            End(true);
            return;
        }

        if (!_triggerInitSkill)
        {
            if (!_paramP.IgnoreDistance && !_character.CharacterData.IsObstacle && _target != null && _skillData.UseSkillRange != 0)
            {
                _dir = (_target.GetPlanePosition2D() - _character.GetPlanePosition2D()).normalized;
                _character.MoveCtrl.TriggerMoving(_dir);
            }

            // UseSkillRange is divided by 100 before it is compared with the plane distance, so a
            // range of 150 fires when the target is 1.5 or closer. A range of 0, IgnoreDistance or
            // an obstacle character fires at any distance. Out of range, EndSkillCallback runs in
            // the same Update.
            if (_skillData.UseSkillRange == 0 || (_target != null && Vector3.Distance(_target.GetPlanePosition2D(), _character.GetPlanePosition2D()) <= _skillData.UseSkillRange / 100f) || _paramP.IgnoreDistance || _character.CharacterData.IsObstacle)
            {
                if (_paramP.Face && _target != null)
                {
                    // Flipped is set true when the character's x is greater than the target's, and
                    // false otherwise, including when the x values are equal.
                    if (_character.GetPlanePosition2D().x > _target.GetPlanePosition2D().x)
                    {
                        _character.SetCharacterFlipped(true);
                    }
                    else
                    {
                        _character.SetCharacterFlipped(false);
                    }
                }

                if (_paramP.JumpWhenTWuDi && _target != null && _target.Invincible)
                {
                    EndSkillCallback();
                    return;
                }

                //瞬身技能保护 如果不可瞬身跳出
                if (_character != null && _paramP.SkillId == 100 && !_character.OneCharacterData.SceneCharacterData.CanShanShen)
                {
                    End(true);
                    return;
                }

                if (TriggerSkill(_skillData))
                {
                    _triggerInitSkill = true;
                    _first = true;
                }
                else
                {
                    EndSkillCallback();
                }
            }
            else
            {
                EndSkillCallback();
            }
        }
        else
        {
            // After firing, the behaviour waits until SkillCtrl has no current skill. It then runs
            // the chain step itself, in addition to the callback passed to TriggerSkill.
            if (_character != null && _character.SkillCtrl.CurSkillData == null)
            {
                EndSkillCallback();
            }
        }
    }

    /// <summary>
    /// Runs both as the skill-end callback and directly from Update. With NormalSkillIds {11, 12,
    /// 13} and _curTriggerSkillId 12, it fires 13. When 13 ends, it is the last entry, so
    /// End(false) runs. An id not in the list, or an empty list, also ends with End(false).
    /// </summary>
    public void EndSkillCallback()
    {
        int skillId = 0;
        for (int i = 0; i < _character.SkillCtrl.NormalSkillIds.Length; i++)
        {
            if (_character.SkillCtrl.NormalSkillIds[i] == _curTriggerSkillId)
            {
                if (i < _character.SkillCtrl.NormalSkillIds.Length - 1)
                {
                    // With JumpIfNSFailed, a combo step that registered no hit ends the chain
                    // instead of firing the next step.
                    if (_paramP.JumpIfNSFailed && !_hitSuccess)
                    {
                        End(false);
                        return;
                    }
                    skillId = _character.SkillCtrl.NormalSkillIds[i + 1];
                    if (TriggerSkill(DataManager.SkillData.GetObject(skillId, true)))
                    {
                        return;
                    }
                    End(true);
                }
                else
                {
                    End(false);
                }
                return;
            }
            if (i == _character.SkillCtrl.NormalSkillIds.Length - 1)
            {
                End(false);
                return;
            }
        }
        End(false);
    }

    private bool TriggerSkill(SkillData skillData)
    {
        // The id is recorded before the hit check, so a refused skill is still the id that
        // EndSkillCallback looks up.
        _curTriggerSkillId = skillData.Id;

        if (_character.CurHitBehavior != null && !skillData.CanTriggerWhenHit)
        {
            return false;
        }

        // Cleared for each fired skill. OnHitSuccess sets it again, and EndSkillCallback reads it
        // for JumpIfNSFailed.
        _hitSuccess = false;

        _character.SkillCtrl.TriggerSkill(skillData.Id, _character.Flipped, new Callback(EndSkillCallback));

        return true;
    }

    public override void ConditionLogic()
    {
        base.ConditionLogic();
    }

    public override void End(bool forceNotJudge = false)
    {
        base.End(forceNotJudge);
    }

    public override void OnHitSuccess()
    {
        _hitSuccess = true;
    }
}
