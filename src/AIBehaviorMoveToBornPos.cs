/*
 * Walks a character back to its InitPosition and ends the behavior on arrival, or at once if it is
 * already there. Trigger clears the _excute flag. The next Update with no hit in progress sends a
 * single MovingTo and sets the flag, so the move is not resent every frame. The move's callback
 * ends the behavior. The parameter class has no fields, so it writes an empty string and leaves
 * parsing to the base.
 */
using UnityEngine;
using System;
/// <summary>
/// AI行为:移动到出生位置
/// </summary>
public class AIBehaviorMoveToBornPos : AIBehaviorBase
{
    private AIBehaviorParamMoveToBornPos _paramP;

    /// <summary>
    /// Set once the return move has been sent; reset on each Trigger.
    /// </summary>
    private bool _excute;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamMoveToBornPos;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _excute = false;
            _paramP = _stateParam as AIBehaviorParamMoveToBornPos;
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

        // The move is sent on the first Update after Trigger that has no hit in progress; a hit
        // delays the move rather than cancelling it.
        if (!_excute)
        {
            // 说明回到出生地 结束行为
            if (_character.InitPosition == _character.GetPosition2D())
            {
                End(false);
                return;
            }

            _character.MoveCtrl.MovingTo(_character.InitPosition, MoveCallback, null, null, 1f, true, true);
            _excute = true;
        }
    }
    void MoveCallback(System.Object param1, System.Object param2)
    {
        // Arrival ends the behavior, and End also stops the move controller.
        End(false);
    }

    public override void End(bool forceNotJudge = false)
    {
        // 停止角色移动
        _character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
        base.End(forceNotJudge);
    }
}
/// <summary>
/// AI行为参数：移动到出生位置
/// </summary>
public class AIBehaviorParamMoveToBornPos : AIBehaviorParamBase
{
    /// <summary>
    /// 绘制GUI
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
        if (State.StateGUIItem != null)
        {
        }
    }

    /// <summary>
    /// 转换成字符串，内部调用
    /// </summary>
    public override string ToString()
    {
        return string.Format("");
    }

    /// <summary>
    /// 解析数据，内部调用
    /// </summary>
    public override void Parse(string str)
    {
        base.Parse(str);
    }

    /// <summary>
    /// 初始化GUI
    /// </summary>
    public override void InitGUI()
    {
        // 防止重复创建
        if (_createGUI)
        {
            return;
        }

        base.InitGUI();
        AddVetical(-1);

        State.StateGUIItem.SetBackgroundHeight();
    }
}
