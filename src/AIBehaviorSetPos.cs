/*
 * Moves the character to the parameter's X and Y when triggered. It then ends on the next Update
 * not blocked by a hit behaviour, stopping movement unless the end is forced.
 */
using UnityEngine;

public class AIBehaviorSetPos : AIBehaviorBase
{
    AIBehaviorParamSetPos _paramP;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamSetPos;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamSetPos;
            // Sets the local position directly, keeping z unchanged.
            _character.transform.localPosition = new Vector3(_paramP.PosX, _paramP.PosY, _character.transform.localPosition.z);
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

        if (_character.CurHitBehavior != null)
        {
            return;
        }

        // The position was already applied in Trigger, so the behaviour has nothing left to do and
        // ends here.
        End(false);
    }

    public override void End(bool forceNotJudge = false)
    {
        if (!forceNotJudge)
        {
            _character.MoveCtrl.ChangeMoveState(MoveState.EndMove);
        }
        base.End(forceNotJudge);
    }
}
