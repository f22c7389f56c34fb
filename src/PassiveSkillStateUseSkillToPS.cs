/*
 * After the big skill at the index set in parameter 2 is used, adds an inner passive skill for a
 * limited number of seconds. CreatePassiveSkill adds the skill, restarts the timer and attaches a
 * looping effect when the type has one. Update adds Time.deltaTime to the timer and calls
 * RemovePassiveSkill once the duration is reached. End removes it early.
 */
using UnityEngine;

/*  由自己某神通触发
    格式：PassiveSkillStateUseSkillToPS;神通index;持续时间;PassiveSkillType;PassiveSkillParam

    使用神通x后，创建PassiveSkillState
*/
public class PassiveSkillStateUseSkillToPS : PassiveSkillState
{
    private int _skillIndex;
    private int _passiveSkillTypeInt;
    /// <summary>
    /// Duration in seconds, compared with the sum of Time.deltaTime; e.g. 8 removes the skill on
    /// the first Update at or after 8 seconds.
    /// </summary>
    private int _passiveSkillTime;  //持续时间
    private string _pssiveSkillParam;
    /// <summary>
    /// True from creation until removal; only then does Update advance the timer.
    /// </summary>
    private bool _createPS;
    private float _timing;

    public PassiveSkillStateUseSkillToPS()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.UseSkillToPS;

        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _skillIndex);
            int.TryParse(_params[3], out _passiveSkillTime);
            int.TryParse(_params[4], out _passiveSkillTypeInt);

            _pssiveSkillParam = string.Empty;
            // Joins parameters from index 5 onward with '|' to form the inner skill's parameter
            // text.
            for (int i = 5; i < _params.Length; i++)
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
        if (_createPS)
        {
            _timing += Time.deltaTime;
            if (_timing >= _passiveSkillTime)
            {
                RemovePassiveSkill();
            }
        }
        return true;
    }

    public void CreatePassiveSkill()
    {
        // Needs a sixth parameter for the inner skill's data; with exactly five parameters nothing
        // is created.
        if (_params.Length < 6)
        {
            return;
        }

        PassiveSkillBase passiveSkill = PassiveSkillManager.Instance.GetPassiveSkill(_manager.Character.PassiveSkillCtrl, (PassiveSkillType)_passiveSkillTypeInt, _pssiveSkillParam);
        _manager.Character.PassiveSkillCtrl.AddPassiveSkill(passiveSkill);

        // Using the big skill again while it is active restarts the timer from 0.
        _timing = 0;
        _createPS = true;
        // 被动技能特效
        if (Common.LoopPassiveSkillFxs.ContainsKey((PassiveSkillType)_passiveSkillTypeInt))
        {
            // The previous loop effect is returned before a new one is created.
            if (_fx != null)
            {
                _fx.Return();
            }
            _fx = CreateFxEffect(Common.LoopPassiveSkillFxs[(PassiveSkillType)_passiveSkillTypeInt], _manager.Character, _manager.Character.GetMiddlePosition(), Vector3.zero);
        }
    }

    public void RemovePassiveSkill()
    {
        // Type 0 means no inner skill is configured, so nothing is removed.
        if (_passiveSkillTypeInt == 0)
        {
            return;
        }
        _manager.Character.PassiveSkillCtrl.RemovePassiveSkill((PassiveSkillType)_passiveSkillTypeInt);
        if (_fx != null)
        {
            _fx.Return();
            _fx = null;
        }
        _createPS = false;
    }

    public override bool End()
    {
        if (!base.End())
        {
            return false;
        }

        RemovePassiveSkill();
        return true;
    }

    public override void OnBigSkillByIndex(int index)
    {
        base.OnBigSkillByIndex(index);

        if (_skillIndex == index)
        {
            CreatePassiveSkill();
        }
    }
}
