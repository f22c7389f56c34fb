/*
 * Holds one text Id for the revive behaviour, serialized as the whole string and edited through a
 * single input field.
 */
using UnityEngine;
using System;

public class AIBehaviorParamRealive : AIBehaviorParamBase
{
    public string Id;

    public override void OnGUI()
    {
        base.OnGUI();

        if (State.StateGUIItem != null)
        {
            Id = State.StateGUIItem.GUI("Id");
        }
    }

    public override string ToString()
    {
        return string.Format("{0}", Id);
    }

    public override void Parse(string str)
    {
        string[] splits = str.Split(';');
        int index = 0;
        // Only the text before the first ';' is kept, so "3_7;x" gives Id "3_7". The revive
        // behaviour later splits that Id on '_'.
        if (splits != null && splits.Length > index)
        {
            Id = splits[index];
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

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Id_Lbl", GuiControlType.Label, "Id", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Id", GuiControlType.InputField, Id.ToString(), new Vector3(0, _curVetical, 0));
        State.StateGUIItem.SetBackgroundHeight();
    }
}
