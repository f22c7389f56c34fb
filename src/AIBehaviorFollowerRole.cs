/*
 * Makes a follower character stay near the main role. Every TimeInterval seconds, Update measures
 * the distance to the character that GetNearestCharacter returns. If that character is closer than
 * NearEnemyToEnd, the behavior ends; otherwise it may send a move to a point beside the role.
 * Trigger rereads the parameter object and resets the timer and the moving flag each time the
 * behavior starts, and End stops the move controller before the base ends. The parameter class
 * writes its four values as a semicolon-separated string, reads them back in the same order, and
 * builds and reads editor controls whose names must match.
 */
using UnityEngine;
using System;
/**
 * AI行为:跟随主角
 * */
public class AIBehaviorFollowerRole : AIBehaviorBase
{
    private AIBehaviorParamFollowerRole _paramP;

    /// <summary>
    /// Countdown to the next check, in seconds. The check runs once the value drops below zero, and
    /// then the countdown is reset to TimeInterval.
    /// </summary>
    private float _timeInterval;
    private bool _moving;
    private CharacterBase _target;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamFollowerRole;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamFollowerRole;
            // Starting at 0 rather than below it delays the first check by one frame: the first
            // Update subtracts deltaTime and the next Update runs the check. With TimeInterval 1,
            // later checks come about once a second.
            _timeInterval = 0;
            _moving = false;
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

        // The early return during a hit also skips the decrement below, so the countdown pauses
        // and resumes where it was once the hit clears.
        if (_timeInterval<0)
        {
            _timeInterval = _paramP.TimeInterval;

            // The character found here is used only for the distance test, and a null result skips
            // that test.
            _target = CharacterManager.Instance.GetNearestCharacter(_character, false);
            if (_target != null && Vector3.Distance(_target.GetPlanePosition2D(), _character.GetPlanePosition2D()) < _paramP.NearEnemyToEnd)
            {
                // A character within NearEnemyToEnd on the plane ends this behavior. With the
                // default 1, a character 0.8 away ends it and one 1.2 away does not.
                End(false);
                return;
            }

            if (!_moving)
            {
                Vector2 diff = CharacterManager.Instance.Role.GetPosition2D() - _character.GetPlanePosition2D();
                // Moves when the role is outside the X or Y offset around this character, and
                // otherwise on about one check in five at random. Example: role at (5,0), follower
                // at (2,0), TargetOffsetX 1 gives |3| > 1, so a move is sent.
                if (Mathf.Abs(diff.x) > _paramP.TargetOffsetX || Mathf.Abs(diff.y) > _paramP.TargetOffsetY || UnityEngine.Random.value<0.2f)
                {
                    // X gets +TargetOffsetX when the role is flipped, and otherwise a random value
                    // between -TargetOffsetX and 0. Y gets a separate random value between 0 and
                    // TargetOffsetY. Example: offsets 1, role at (5,0) not flipped, random values
                    // 0.5 and 0.4 give the target (4.5, 0.4).
                    Vector2 tar = CharacterManager.Instance.Role.GetPosition2D() + new Vector2((CharacterManager.Instance.Role.Flipped?_paramP.TargetOffsetX : -_paramP.TargetOffsetX*UnityEngine.Random.value), _paramP.TargetOffsetY*UnityEngine.Random.value);
                    _character.MoveCtrl.MovingTo(tar, MoveCallback, null, null, 1f, true, true);
                }
            }
        }
        else
        {
            _timeInterval -= Time.deltaTime;
        }
    }

    void MoveCallback(System.Object param1, System.Object param2)
    {
        // Arrival callback passed to MovingTo; it clears the flag that Update checks before
        // sending a new move.
        _moving = false;
    }

    public override void End(bool forceNotJudge = false)
    {
        // 停止角色移动
        _character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
        base.End(forceNotJudge);
    }
}

public class AIBehaviorParamFollowerRole : AIBehaviorParamBase
{
    public float TimeInterval = 1;

    public float TargetOffsetX = 1;
    public float TargetOffsetY = 1;

    public float NearEnemyToEnd = 1;

    /// <summary>
    /// 绘制GUI
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
        if (State.StateGUIItem != null)
        {
            // Each key read here must equal an InputField name created in InitGUI, or that field
            // is never updated from the panel.
            TimeInterval = Util.ParseOrKeep(State.StateGUIItem.GUI("TimeInterval"), TimeInterval);
            TargetOffsetX = Util.ParseOrKeep(State.StateGUIItem.GUI("TargetOffsetX"), TargetOffsetX);
            TargetOffsetY = Util.ParseOrKeep(State.StateGUIItem.GUI("TargetOffsetY"), TargetOffsetY);
            NearEnemyToEnd = Util.ParseOrKeep(State.StateGUIItem.GUI("NearEnemyToEnd"), NearEnemyToEnd);
        }
    }

    /// <summary>
    /// 转换成字符串，内部调用
    /// </summary>
    public override string ToString()
    {
        // The field order here must match the order Parse reads them in.
        return string.Format("{0};{1};{2};{3}", TimeInterval, TargetOffsetX, TargetOffsetY, NearEnemyToEnd);
    }

    /// <summary>
    /// 解析数据，内部调用
    /// </summary>
    public override void Parse(string str)
    {
        // Needs at least four fields. A shorter string throws on the missing index, and a field
        // that float.Parse cannot read throws as well.
        string[] dataAry = str.Split(';');
        int index = 0;
        TimeInterval = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
        index++;
        TargetOffsetX = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
        index++;
        TargetOffsetY = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
        index++;
        NearEnemyToEnd = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
        index++;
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
        // AddVetical(-1) runs before each control, so every label and input gets its own
        // _curVetical position.
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TimeInterval_Lbl", GuiControlType.Label, string.Format("检测间隔"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TimeInterval", GuiControlType.InputField, TimeInterval.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TargetOffsetX_Lbl", GuiControlType.Label, string.Format("和主角偏移X"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TargetOffsetX", GuiControlType.InputField, TargetOffsetX.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TargetOffsetY_Lbl", GuiControlType.Label, string.Format("和主角偏移Y"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TargetOffsetY", GuiControlType.InputField, TargetOffsetY.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("NearEnemyToEnd_Lbl", GuiControlType.Label, string.Format("多远有敌人退出"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("NearEnemyToEnd", GuiControlType.InputField, NearEnemyToEnd.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);

        // This extra call advances _curVetical once more before the background height is set.
        AddVetical(-1);
        State.StateGUIItem.SetBackgroundHeight();
    }
}
