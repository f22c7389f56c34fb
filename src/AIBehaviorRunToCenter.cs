/*
 * Moves the character toward the center of the scene's MoveRange, in a direction fixed at Trigger
 * time. It ends after a random move time or, when that time is -1, on getting within 1 unit of the
 * center. End stops movement unless forceNotJudge is set.
 */
using UnityEngine;
using System;

public class AIBehaviorRunToCenter : AIBehaviorBase
{

    AIBehaviorParamRunToCenter _paramP;
    Vector3 _dir;
    float _moveTime;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamRunToCenter;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamRunToCenter;
            _moveTime = UnityEngine.Random.Range(_paramP.MoveTimeMin, _paramP.MoveTimeMax);
            // _dir is computed only here. Update never recomputes it.
            _dir = (SceneManager.Instance.MoveRange.center - _character.GetPlanePosition2D()).normalized;
            _character.MoveCtrl.TriggerMoving(_dir);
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

        // When both bounds are set to -1, _moveTime is -1. That switches the behaviour from the
        // timed end to the distance check below.
        if (_moveTime != -1 && _timing >= _moveTime)
        {
            End(false);
        }
        if (_moveTime == -1 && Vector2.Distance(_character.GetPlanePosition2D(), SceneManager.Instance.MoveRange.center) < 1f)
        {
            End(false);
        }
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
