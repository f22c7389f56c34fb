/*
 * Moves a character from an optional start position to a fixed end position and ends the behavior
 * on arrival. Trigger places the character if a start is given, then starts the move with MoveEnd
 * as the arrival callback. MoveEnd calls End, which stops the move controller unless forceNotJudge
 * is set. Update does no movement work of its own. The parameter class carries the four
 * coordinates as a semicolon-separated string and through named editor controls.
 */
using UnityEngine;
using System;
/// <summary>
/// AI行为:移动
/// </summary>
public class AIBehaviorMove : AIBehaviorBase
{
    /// <summary>
    /// AI行为参数：移动
    /// </summary>
    private AIBehaviorParamMove _paramP;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamMove;
    }
    /// <summary>
    /// 是否触发
    /// </summary>
    /// <param name="endCallback">退出回调函数</param>
    public override bool Trigger(Callback endCallback = null)
    {
        // Placement and the move happen only when the base accepts the trigger; otherwise the
        // character is left untouched.
        if (base.Trigger(endCallback))
        {
            // Recast on each trigger, so the behavior uses whatever parameter object _stateParam
            // holds at that moment.
            _paramP = _stateParam as AIBehaviorParamMove;
            //  默认起始位置为-99时，使用当前角色的坐标（设计的数据为相对偏移的值）
            if (_paramP.StartPosX == -99 || _paramP.StartPosY == -99)
            {

            }
            else
            {
                // If either coordinate is -99, the character stays where it is; otherwise both
                // start values are written to localPosition and the current z is kept. Example:
                // StartPosX 3 with StartPosY -99 means no placement at all.
                _character.transform.localPosition = new Vector3(_paramP.StartPosX, _paramP.StartPosY, _character.transform.localPosition.z);
            }

            // 角色移动到目标点
            _character.MoveCtrl.MovingTo(new Vector3(_paramP.EndPosX, _paramP.EndPosY, 0), MoveEnd, null, null, 1f, false, true);
            return true;
        }
        // Returns false when the base did not trigger.
        return false;
    }

    public void MoveEnd(System.Object obj1, System.Object obj2)
    {
        // Arrival callback from MovingTo. Passing false makes End also stop the move controller.
        End(false);
    }

    /// <summary>
    /// 更新接口
    /// </summary>
    public override void Update()
    {
        // Update only runs the base and the guard checks; the behavior finishes through MoveEnd,
        // not here.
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
    }

    public override void End(bool forceNotJudge = false)
    {
        // With forceNotJudge true, the move controller is left as it is and only the base End
        // runs.
        if (!forceNotJudge)
        {
            // 停止角色移动
            _character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
        }
        base.End(forceNotJudge);
    }
}
/// <summary>
/// AI行为参数：移动
/// </summary>
public class AIBehaviorParamMove : AIBehaviorParamBase
{
    /// <summary>
    /// 开始位置X
    /// </summary>
    public float StartPosX;
    /// <summary>
    /// 开始位置Y
    /// </summary>
    public float StartPosY;
    /// <summary>
    /// 结束位置X
    /// </summary>
    public float EndPosX;
    /// <summary>
    /// 结束位置Y
    /// </summary>
    public float EndPosY;
    /// <summary>
    /// 绘制GUI
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
        if (State.StateGUIItem != null)
        {
            StartPosX = Util.ParseOrKeep(State.StateGUIItem.GUI("StartPosX"), StartPosX);
            StartPosY = Util.ParseOrKeep(State.StateGUIItem.GUI("StartPosY"), StartPosY);
            EndPosX = Util.ParseOrKeep(State.StateGUIItem.GUI("EndPosX"), EndPosX);
            EndPosY = Util.ParseOrKeep(State.StateGUIItem.GUI("EndPosY"), EndPosY);
        }
    }

    /// <summary>
    /// 转换成字符串，内部调用
    /// </summary>
    public override string ToString()
    {
        // The field order must match the order Parse reads them in.
        return string.Format("{0};{1};{2};{3}", StartPosX, StartPosY, EndPosX, EndPosY);
    }

    /// <summary>
    /// 解析数据，内部调用
    /// </summary>
    public override void Parse(string str)
    {
        string[] dataAry = str.Split(';');
        int index = 0;
        // Each field is read only if present, so a shorter string updates the leading fields and
        // leaves the rest unchanged. For example, 1;2 sets StartPosX to 1 and StartPosY to 2 and
        // keeps both end values. An empty string still yields one empty field, which float.Parse
        // rejects by throwing.
        if (dataAry != null && dataAry.Length > index)
        {
            StartPosX = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }

        if (dataAry != null && dataAry.Length > index)
        {
            StartPosY = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }

        if (dataAry != null && dataAry.Length > index)
        {
            EndPosX = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            EndPosY = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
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
        // Input names here must equal the keys read in OnGUI.
        State.StateGUIItem.CreateGUIControl("StartPosX_Lbl", GuiControlType.Label, string.Format("开始位置X"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("StartPosX", GuiControlType.InputField, StartPosX.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("StartPosY_Lbl", GuiControlType.Label, string.Format("开始位置Y"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("StartPosY", GuiControlType.InputField, StartPosY.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosX_Lbl", GuiControlType.Label, string.Format("结束位置X"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosX", GuiControlType.InputField, EndPosX.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosY_Lbl", GuiControlType.Label, string.Format("结束位置Y"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosY", GuiControlType.InputField, EndPosY.ToString(), new Vector3(0, _curVetical, 0));
        State.StateGUIItem.SetBackgroundHeight();
    }
}
