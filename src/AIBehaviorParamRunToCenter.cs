/*
 * Holds the lower and upper move-time bounds for the run-to-center behaviour. They are serialized
 * as "MoveTimeMin;MoveTimeMax" and edited through two input fields that InitGUI builds and OnGUI
 * reads back.
 */
using UnityEngine;
using System;

/// <summary>
/// 跑到中点 参数
/// </summary>
public class AIBehaviorParamRunToCenter : AIBehaviorParamBase
{
    /// <summary>
    /// The behaviour draws its move time with Random.Range between these two values. Setting both
    /// to -1 makes it run until it is within 1 unit of the scene's MoveRange center, instead of
    /// stopping on time.
    /// </summary>
    public float MoveTimeMin = 1.0f;
    public float MoveTimeMax = 2.0f;

    public override void OnGUI()
    {
        base.OnGUI();

        if (State.StateGUIItem != null)
        {
            // A non-numeric entry keeps the previous value.
            MoveTimeMin = Util.ParseOrKeep(State.StateGUIItem.GUI("MoveTimeMin"), MoveTimeMin);
            MoveTimeMax = Util.ParseOrKeep(State.StateGUIItem.GUI("MoveTimeMax"), MoveTimeMax);
        }
    }
    public override string ToString()
    {
        return string.Format("{0};{1}", MoveTimeMin, MoveTimeMax);
    }

    public override void Parse(string str)
    {
        string[] splits = str.Split(';');
        int index = 0;
        // Each field is optional, so "0.5" sets MoveTimeMin to 0.5 and leaves MoveTimeMax at 2.
        // Numbers are read with the invariant culture, so '.' is the decimal separator.
        if (splits != null && splits.Length > index)
        {
            MoveTimeMin = float.Parse(splits[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (splits != null && splits.Length > index)
        {
            MoveTimeMax = float.Parse(splits[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
    }

    public override void InitGUI()
    {
        if (_createGUI)
        {
            return;
        }
        base.InitGUI();

        // Each label and input field comes after an AddVetical(-1) call. A final AddVetical(-1)
        // comes before SetBackgroundHeight.
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveTimeMin_Lbl", GuiControlType.Label, "移动时间最小值", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveTimeMin", GuiControlType.InputField, MoveTimeMin.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveTimeMax_Lbl", GuiControlType.Label, "移动时间最大值", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveTimeMax", GuiControlType.InputField, MoveTimeMax.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.SetBackgroundHeight();
    }
}
