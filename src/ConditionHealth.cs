/*
 * Condition on the character's current health. A threshold of 1 or more is compared as an absolute
 * health value. A threshold from 0 up to but not including 1 is compared as a fraction of maximum
 * health. After the first pass, the Once option makes every later call fail.
 */
using UnityEngine;

public class ConditionHealth : CharacterConditionBase
{
    private ConditionHealthParam _paramC;
    private bool _once;
    private bool result;

    public override void Init(StateBase state, StateBase toState, ConditionType conditionType, ConditionParamBase param)
    {
        base.Init(state, toState, conditionType, param);
        _paramC = _param as ConditionHealthParam;
        result = false;
    }

    public override bool Pass()
    {
        // _once is set on every pass and is only cleared when a new object is made. The Once
        // option decides whether it blocks later calls.
        if (_once && _paramC.Once)
        {
            return false;
        }

        // For example, Health 500 passes at 500 health or less. Health 0.3 passes when CurHealth
        // divided by MaxHealth is at most 0.3, such as 290 out of 1000.
        if (_paramC.Health >= 1)
        {
            if (_character.CharacterUnit.CurHealth <= _paramC.Health)
            {
                _once = true;
                result = true;
            }
            else
            {
                result =  false;
            }
        } 
        else if(_paramC.Health < 1 && _paramC.Health >= 0)
        {
            if ((float)(_character.CharacterUnit.CurHealth) / _character.CharacterUnit.MaxHealth <= _paramC.Health)
            {
                _once = true;
                result = true;
            }
            else
            {
                result =  false;
            }
        }

        // With a negative threshold, neither branch runs and the last stored result is returned.
        return result;
    }
}
