/*
 * Makes a character wander: it moves to a random point, waits PatrolIdleTime on a GameRunningData
 * timer, then picks another point, until End removes the pending timer. Init and Trigger choose
 * the center: the configured Center, or the character's own plane position when Center is
 * (-99,-99). With PatrolTime above zero, the behavior starts through the base Trigger and Update
 * ends it once _timing reaches PatrolTime. With zero or less, it starts without the base check and
 * Update never ends it.
 */
using UnityEngine;
using System;
/// <summary>
/// AI行为:巡逻行为
/// </summary>
public class AIBehaviorPatrol : AIBehaviorBase
{
    /// <summary>
    /// AI行为参数：巡逻
    /// </summary>
    private AIBehaviorParamPatrol _paramP;

    private Vector3 _initPos;

    /// <summary>
    /// Index of the pending idle timer. It is kept so the timer can be removed before a new one is
    /// set, and again on End.
    /// </summary>
    private int callbackIndex;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamPatrol;
        // 如果中心点是特定值则，认为是以该敌人为中心
        if (_paramP.Center != new Vector2(-99, -99))
        {
            _initPos = _paramP.Center;
        }
        else
        {
            _initPos = _character.GetPlanePosition();
        }
        if ( _paramP.PatrolTime > 0)
        {
            _judgeConditionWhenEnd = true;
        }
        else
        {
            _judgeConditionWhenEnd = false;
        }
    }

    public override bool Trigger(Callback endCallback = null)
    {
        // An untimed patrol skips base.Trigger and sets Using, _timing and _aiBehaviorParam
        // itself. It therefore starts without the base's checks, and endCallback is not passed on.
        if (_paramP.PatrolTime <= 0)
        {
            _aiBehaviorParam = _stateParam as AIBehaviorParamBase;

            // 设置是否执行 位置是否行动中 初始化为0
            Using = true;
            _timing = 0;
            if (_paramP.Center == new Vector2(-99, -99))
            {
                _initPos = _character.GetPlanePosition();
            }
            _paramP = _stateParam as AIBehaviorParamPatrol;
            MoveTo();
            return true;
        }

        if (base.Trigger(endCallback))
        {
            if (_paramP.Center == new Vector2(-99, -99))
            {
                _initPos = _character.GetPlanePosition();
            }
            _paramP = _stateParam as AIBehaviorParamPatrol;
            MoveTo();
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

        // 受击行为不为空，退出循环
        if (_character.CurHitBehavior != null)
        {
            return;
        }

        // 巡逻时间大于0 则执行计时操作
        if (_paramP.PatrolTime > 0 && _timing >= _paramP.PatrolTime)
        {
            End(false);
        }
    }

    private void MoveTo()
    {
        Vector3 tarPos = Vector3.zero;

        if (_paramP.PatrolDistance != -1)
        {
            // Picks a random direction, made mostly horizontal by the narrower y range, and scales
            // it to exactly PatrolDistance from the current position. Example: (1, 0.3) normalizes
            // to about (0.96, 0.29), so with distance 2 the step is about (1.92, 0.57).
            Vector3 dis = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-0.3f, 0.3f), 0).normalized * _paramP.PatrolDistance;
            tarPos = _character.GetPlanePosition() + dis;
        }
        else
        {
            // With PatrolDistance -1, the target is random inside a rectangle of PatrolRange
            // around _initPos. Center (0,0) and range (3,1) give x in [-3,3] and y in [-1,1].
            tarPos = new Vector3(UnityEngine.Random.Range(_initPos.x - _paramP.PatrolRange.x, _initPos.x + _paramP.PatrolRange.x),
                UnityEngine.Random.Range(_initPos.y - _paramP.PatrolRange.y, _initPos.y + _paramP.PatrolRange.y), 0);
        }

        _character.MoveCtrl.MovingTo(tarPos, MoveCallback, null, null, 1f, true, true);
    }

    void MoveCallback(System.Object param1, System.Object param2)
    {
        // Removing the previous timer first keeps at most one idle timer pending; each arrival
        // then schedules the next MoveTo.
        GameRunningData.Instance.RemoveTimer(callbackIndex);
        callbackIndex = GameRunningData.Instance.Timer(_paramP.PatrolIdleTime, MoveTo);
    }

    public override void End(bool forceNotJudge = false)
    {
        GameRunningData.Instance.RemoveTimer(callbackIndex);
        if (_character != null)
        {
            // 停止角色移动
            _character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
        }
        base.End(forceNotJudge);
    }
}
