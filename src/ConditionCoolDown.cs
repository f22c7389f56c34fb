/*
 * Condition that blocks a transition while the chosen skill slot of the character is cooling down,
 * and lets it pass otherwise.
 */
using UnityEngine;

public class ConditionCoolDown : CharacterConditionBase
{
    private ConditionCoolDownParam _paramC;

    public override void Init(StateBase state, StateBase toState, ConditionType conditionType, ConditionParamBase param)
    {
        base.Init(state, toState, conditionType, param);
        // Pass relies on the parameter being a ConditionCoolDownParam, since this cast gives null
        // for any other type.
        _paramC = _param as ConditionCoolDownParam;
    }

    public override bool Pass()
    {
        // The flags are checked in the order 1, 2, 3, and only the first one that is set counts.
        // With OnlySkill1 and OnlySkill3 both set, only skill index 0 is tested. With no flag set,
        // the condition always passes.
        if (_paramC.OnlySkill1)
        {
            if (_character.SkillCtrl.IsCoolDownByIndex(0))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (_paramC.OnlySkill2)
        {
            if (_character.SkillCtrl.IsCoolDownByIndex(1))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (_paramC.OnlySkill3)
        {
            if (_character.SkillCtrl.IsCoolDownByIndex(2))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        return true;
    }

}
