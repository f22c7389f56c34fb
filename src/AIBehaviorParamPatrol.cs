/*
 * Holds a patrol behaviour's settings and moves them between three forms. ToString and Parse use a
 * semicolon-separated string, InitGUI builds editor input fields, and OnGUI reads the values back
 * from those fields. The string's field order is
 * PatrolTime;PatrolDistance;PatrolIdleTime;RangeX:RangeY;CenterX:CenterY. With the defaults,
 * ToString gives "-1;-1;1;2:2;-99:-99".
 */
using UnityEngine;
using System;

public class AIBehaviorParamPatrol : AIBehaviorParamBase
{
    public float PatrolTime = -1f;

    public float PatrolDistance = -1f;

    public float PatrolIdleTime = 1f;

    public Vector2 PatrolRange = new Vector2(2f, 2f);

    /// <summary>
    /// The default (-99, -99) is the value that the CenterX and CenterY labels in InitGUI mark as
    /// invalid.
    /// </summary>
    public Vector2 Center = new Vector2(-99, -99);

    /// <summary>
    /// The keys passed to GUI match the control names that InitGUI creates, so a renamed key has to
    /// change in both methods.
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();

        if (State.StateGUIItem != null)
        {
            // A non-numeric entry in an editor field keeps the previous value.
            PatrolTime = Util.ParseOrKeep(State.StateGUIItem.GUI("PatrolTime"), PatrolTime);
            PatrolDistance = Util.ParseOrKeep(State.StateGUIItem.GUI("PatrolDistance"), PatrolDistance);
            PatrolIdleTime = Util.ParseOrKeep(State.StateGUIItem.GUI("PatrolIdleTime"), PatrolIdleTime);
            PatrolRange.x = Util.ParseOrKeep(State.StateGUIItem.GUI("PatrolRangeX"), PatrolRange.x);
            PatrolRange.y = Util.ParseOrKeep(State.StateGUIItem.GUI("PatrolRangeY"), PatrolRange.y);
            Center.x = Util.ParseOrKeep(State.StateGUIItem.GUI("CenterX"), Center.x);
            Center.y = Util.ParseOrKeep(State.StateGUIItem.GUI("CenterY"), Center.y);
        }
    }

    public override string ToString()
    {
        // PatrolRange and Center are each written as one field, with ':' between x and y. That is
        // the shape Parse splits with GetFloatArrayFromString.
        return string.Format("{0};{1};{2};{3};{4}", PatrolTime, PatrolDistance, 
                                                     PatrolIdleTime, PatrolRange.x.ToString() + ":" + PatrolRange.y.ToString(),
                                                     Center.x.ToString() + ":" + Center.y.ToString());
    }

    public override void Parse(string str)
    {
        // The first four fields are read by position with no length check. Only the fifth field,
        // Center, is optional.
        string[] splits = str.Split(';');
        int index = 0;
        PatrolTime = float.Parse(splits[index++], System.Globalization.CultureInfo.InvariantCulture);
        PatrolDistance = float.Parse(splits[index++], System.Globalization.CultureInfo.InvariantCulture);
        PatrolIdleTime = float.Parse(splits[index++], System.Globalization.CultureInfo.InvariantCulture);
        // The range field is split twice, once for x and once for y, so "3:1.5" gives PatrolRange
        // (3, 1.5).
        PatrolRange = new Vector2(Util.GetFloatArrayFromString(splits[index], ':')[0], Util.GetFloatArrayFromString(splits[index], ':')[1]);
        index++;

        // For a four-field string such as "5;3;1;2:2", splits.Length - 1 is 3 and index is 4, so
        // Center keeps its current value.
        if (splits.Length - 1 >= index)
        {
            Center = new Vector2(Util.GetFloatArrayFromString(splits[index], ':')[0], Util.GetFloatArrayFromString(splits[index], ':')[1]);
            index++;
        }
    }

    public override void InitGUI()
    {
        // _createGUI makes the controls get built once. Later calls return before reaching
        // base.InitGUI.
        if (_createGUI)
        {
            return;
        }
        base.InitGUI();

        // Each control comes after an AddVetical(-1) call and is placed at the resulting
        // _curVetical, with a label above each input field. A new setting follows the same
        // label/input pattern and needs a matching key in OnGUI.
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolTime_Lbl", GuiControlType.Label, "徘徊时间(暂时不用)", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolTime", GuiControlType.InputField, PatrolTime.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolDistance_Lbl", GuiControlType.Label, "徘徊距离", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolDistance", GuiControlType.InputField, PatrolDistance.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolIdleTime_Lbl", GuiControlType.Label, "徘徊待机时间", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolIdleTime", GuiControlType.InputField, PatrolIdleTime.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolRangeX_Lbl", GuiControlType.Label, "徘徊范围X", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolRangeX", GuiControlType.InputField, PatrolRange.x.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolRangeY_Lbl", GuiControlType.Label, "徘徊范围Y", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PatrolRangeY", GuiControlType.InputField, PatrolRange.y.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("CenterX_Lbl", GuiControlType.Label, "中心点X(-99无效)", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("CenterX", GuiControlType.InputField, Center.x.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("CenterY_Lbl", GuiControlType.Label, "中心点Y(-99无效)", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("CenterY", GuiControlType.InputField, Center.y.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        // Called after the last AddVetical, once every control has been placed.
        State.StateGUIItem.SetBackgroundHeight();
    }
}
