/*
 * Watches the health ratio each Update and adds a buff while health is low. At or below _edge
 * percent it adds the buff built from parameters 3 and 4 and sets _createBuff; once the ratio is
 * back at or above the edge, it ends a buff of that type whose level is at most 5 and clears the
 * flag. End removes the buff the same way. For example, with an edge of 30, 250/1000 health adds
 * the buff and 350/1000 removes it.
 */
using UnityEngine;

/*  不由触发
    格式：passiveskillstatehealthreducetobuff;触发比率%;BuffType;BuffParam

    血量小于x%时，创建buff
*/
public class PassiveSkillStateHealthReduceToBuff : PassiveSkillState
{
    /// <summary>
    /// True while this state considers its buff active; it switches Update between watching for a
    /// drop and watching for a recovery.
    /// </summary>
    private bool _createBuff;
    private int _edge;
    private int _buffTypeInt;

    public PassiveSkillStateHealthReduceToBuff()
    {
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.HealthReduceToBuff;

        _createBuff = false;
        // Edge and buff type come from indexes 2 and 3, and the buff parameter text from index 4;
        // with fewer than five entries they keep their defaults and Update does nothing.
        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _edge);
            int.TryParse(_params[3], out _buffTypeInt);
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
            // The float cast avoids integer division; without it, any health below the maximum
            // would give a ratio of 0.
            if (_manager.Character.CharacterUnit.CurHealth / (float)_manager.Character.CharacterUnit.MaxHealth <= _edge / 100.0f)
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam((BuffType)_buffTypeInt, _params[4]);
                _manager.Character.AddBuff((BuffType)_buffTypeInt, param, true, 5);
                _createBuff = true;
            }
        }
        else
        {
            if (_manager.Character.CharacterUnit.CurHealth / (float)_manager.Character.CharacterUnit.MaxHealth >= _edge / 100.0f)
            {
                BuffBase buff = _manager.Character.GetBuff((BuffType)_buffTypeInt);
                // A buff of the same type with a level above 5 is left in place.
                if (buff != null && buff.Level <= 5)
                {
                    buff.End();
                }
                // The flag is cleared even when no matching buff was found.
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
        BuffBase buff = _manager.Character.GetBuff((BuffType)_buffTypeInt);
        if (buff != null && buff.Level <= 5)
        {
            buff.End();
        }
        return true;
    }
}
