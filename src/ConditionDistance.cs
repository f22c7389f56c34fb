/*
 * Condition that passes when the player role is near the character: within DistanceX on the plane
 * x axis and within DistanceY on ReallyPosZ.
 */
using UnityEngine;

public class ConditionDistance : CharacterConditionBase
{
    private ConditionDistanceParam _paramC;
    private CharacterBase _target;

    public override void Init(StateBase state, StateBase toState, ConditionType conditionType, ConditionParamBase param)
    {
        base.Init(state, toState, conditionType, param);
        _paramC = _param as ConditionDistanceParam;
    }

    public override bool Pass()
    {
        // The role is looked up on every call. If either the character or the role is missing, the
        // condition fails.
        _target = CharacterManager.Instance.Role;
        if (_character == null || _target == null)
        {
            return false;
        }

        // Both bounds are inclusive: an x gap of exactly 1 with DistanceX 1 still passes.
        if (Mathf.Abs(_character.GetPlanePosition2D().x - _target.GetPlanePosition2D().x) <= _paramC.DistanceX && Mathf.Abs(_character.ReallyPosZ - CharacterManager.Instance.Role.ReallyPosZ) <= _paramC.DistanceY)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
