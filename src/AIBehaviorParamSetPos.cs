/*
 * Holds the X and Y values that the set-position behaviour writes into the character's local
 * position. They are serialized as "PosX;PosY" and edited through two input fields, which InitGUI
 * builds once and OnGUI reads back on every call.
 */
using UnityEngine;
using System;

public class AIBehaviorParamSetPos : AIBehaviorParamBase
{
    /// <summary>
    /// Both values are 0 until Parse or OnGUI sets them.
    /// </summary>
    public float PosX;

    public float PosY;

    public override void OnGUI()
    {
        base.OnGUI();

        if (State.StateGUIItem != null)
        {
            // A non-numeric entry keeps the previous value.
            PosX = Util.ParseOrKeep(State.StateGUIItem.GUI("PosX"), PosX);
            PosY = Util.ParseOrKeep(State.StateGUIItem.GUI("PosY"), PosY);
        }
    }

    public override string ToString()
    {
        return string.Format("{0};{1}", PosX, PosY);
    }

    public override void Parse(string str)
    {
        string[] splits = str.Split(';');
        int index = 0;
        // Fields are read in order and each is optional, so "4.5" sets PosX to 4.5 and keeps PosY.
        // Numbers are read with the invariant culture.
        if (splits != null && splits.Length > index)
        {
            PosX = float.Parse(splits[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (splits != null && splits.Length > index)
        {
            PosY = float.Parse(splits[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
    }

    /// <summary>
    /// Builds a label and an input field for each coordinate. The control names "PosX" and "PosY"
    /// must match the keys OnGUI reads.
    /// </summary>
    public override void InitGUI()
    {
        if (_createGUI)
        {
            return;
        }
        base.InitGUI();

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PosX_Lbl", GuiControlType.Label, "位置X", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PosX", GuiControlType.InputField, PosX.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PosY_Lbl", GuiControlType.Label, "位置Y", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PosY", GuiControlType.InputField, PosY.ToString(), new Vector3(0, _curVetical, 0));

        State.StateGUIItem.SetBackgroundHeight();
    }
}
