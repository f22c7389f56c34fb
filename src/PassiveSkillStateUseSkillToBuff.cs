/*
 * Adds a buff when the character uses the big skill at the index set in parameter 2.
 * OnBigSkillByIndex compares the reported index and calls CreateBuff, which builds the buff from
 * parameters 3 and 4. End removes a buff of that type whose level is at most 5.
 */
using UnityEngine;

/*  由自己某神通触发
    格式：PassiveSkillStateUseSkillToBuff;神通index;BuffType;BuffParam

    使用神通x后，创建buff
*/
public class PassiveSkillStateUseSkillToBuff : PassiveSkillState
{
    /// <summary>
    /// Defaults to 0 when the parameter is missing, but CreateBuff still returns early because
    /// fewer than five parameters are present.
    /// </summary>
    private int _skillIndex;
    private int _buffTypeInt;

    public PassiveSkillStateUseSkillToBuff()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.UseSkillToBuff;

        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _skillIndex);
            int.TryParse(_params[3], out _buffTypeInt);
        }
    }

    public void CreateBuff()
    {
        if (_params.Length < 5)
        {
            return;
        }

        BuffParamBase param = BuffFactory.Instance.CreateBuffParam((BuffType)_buffTypeInt, _params[4]);

        // Each matching big-skill use calls AddBuff again.
        _manager.Character.AddBuff((BuffType)_buffTypeInt, param, true, 5);
    }

    public override bool End()
    {
        if (!base.End())
        {
            return false;
        }

        BuffBase buff = _manager.Character.GetBuff((BuffType)_buffTypeInt);
        // A same-type buff with a level above 5 is left in place.
        if (buff != null && buff.Level <= 5)
        {
            buff.End();
        }

        return true;
    }

    public override void OnBigSkillByIndex(int index)
    {
        base.OnBigSkillByIndex(index);

        if (_skillIndex == index)
        {
            CreateBuff();
        }
    }
}
