/*
 * Adds another passive skill to the character while health is at or below _edge percent and
 * removes it once health recovers. Update switches between the two checks with _createBuff,
 * attaches a looping effect when the inner skill type has one, and returns that effect on
 * recovery. End removes the inner skill and resets the flag.
 */
using UnityEngine;

/*  不由触发
    格式：passiveskillstatehealthreducetoPS;触发比率%;PassiveSkillType;PassiveSkillParam

    血量小于x%时，创建PassiveSkillState
*/
public class PassiveSkillStateHealthReduceToPS : PassiveSkillState
{
    /// <summary>
    /// True while the inner passive skill is considered added.
    /// </summary>
    private bool _createBuff;
    private int _edge;
    /// <summary>
    /// A value of 0 disables adding and removing the inner skill, though the flag still toggles.
    /// </summary>
    private int _passiveSkillTypeInt;
    private string _pssiveSkillParam;

    public PassiveSkillStateHealthReduceToPS()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.HealthReduceToPS;

        _createBuff = false;
        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _edge);
            int.TryParse(_params[3], out _passiveSkillTypeInt);

            _pssiveSkillParam = string.Empty;
            // Joins every parameter from index 4 with '|', so a trailing ["a", "b", "c"] becomes
            // "a|b|c" for the inner skill.
            for (int i = 4; i < _params.Length; i++)
            {
                if (i < _params.Length - 1)
                {
                    _pssiveSkillParam += _params[i] + "|";
                }
                else
                {
                    _pssiveSkillParam += _params[i];
                }
            }
        }
    }

    public override void Trigger()
    {
        base.Trigger();
    }

    public override bool Update()
    {
        if (!base.Update())
        {
            return false;
        }

        if (_params.Length < 5)
        {
            return false;
        }

        if (!_createBuff)
        {
            // The float cast keeps the ratio fractional: 250/1000 is 0.25, compared with, for
            // example, 0.30 for an edge of 30.
            if (_manager.Character.CharacterUnit.CurHealth / (float)_manager.Character.CharacterUnit.MaxHealth <= _edge / 100.0f)
            {
                if (_passiveSkillTypeInt != 0)
                {
                    PassiveSkillBase passiveSkill = PassiveSkillManager.Instance.GetPassiveSkill(_manager.Character.PassiveSkillCtrl, (PassiveSkillType)_passiveSkillTypeInt, _pssiveSkillParam);
                    _manager.Character.PassiveSkillCtrl.AddPassiveSkill(passiveSkill);

                    // 被动技能特效
                    if (Common.LoopPassiveSkillFxs.ContainsKey((PassiveSkillType)_passiveSkillTypeInt))
                    {
                        // Any effect from an earlier drop is returned before it is replaced.
                        if (_fx != null)
                        {
                            _fx.Return();
                        }
                        _fx = CreateFxEffect(Common.LoopPassiveSkillFxs[(PassiveSkillType)_passiveSkillTypeInt], _manager.Character, _manager.Character.GetMiddlePosition(), Vector3.zero);
                    }
                }
                _createBuff = true;
            }
        }
        else
        {
            if (_manager.Character.CharacterUnit.CurHealth / (float)_manager.Character.CharacterUnit.MaxHealth >= _edge / 100.0f)
            {
                if (_passiveSkillTypeInt != 0)
                {
                    _manager.Character.PassiveSkillCtrl.RemovePassiveSkill((PassiveSkillType)_passiveSkillTypeInt);
                }

                // The loop effect is returned and cleared whenever health recovers, whatever the
                // inner type.
                if (_fx != null)
                {
                    _fx.Return();
                    _fx = null;
                }

                _createBuff = false;
            }
        }
        return true;
    }

    public override bool End()
    {
        if (!base.End())
        {
            return false;
        }
        // The inner skill added in Update goes with this state, and is added again on a later drop.
        if (_passiveSkillTypeInt != 0)
        {
            _manager.Character.PassiveSkillCtrl.RemovePassiveSkill((PassiveSkillType)_passiveSkillTypeInt);
        }
        _createBuff = false;
        return true;
    }
}
