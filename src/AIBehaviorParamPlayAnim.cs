/*
 * Holds the animation name and play time for the play-animation behaviour. ToString writes them as
 * "AnimName;PlayTime" and Parse reads them back, and they are edited through two input fields that
 * InitGUI builds and OnGUI reads.
 */
using UnityEngine;
using System;

public class AIBehaviorParamPlayAnim : AIBehaviorParamBase
{
    public string AnimName;

    public float PlayTime = 2;

    public override void OnGUI()
    {
        base.OnGUI();

        if (State.StateGUIItem != null)
        {
            AnimName = State.StateGUIItem.GUI("AnimName");
        }

        if (State.StateGUIItem != null)
        {
            // A non-numeric entry keeps the previous PlayTime, while AnimName above takes the
            // field text as it is.
            PlayTime = Util.ParseOrKeep(State.StateGUIItem.GUI("PlayTime"), PlayTime);
        }

    }

    public override string ToString()
    {
        return string.Format("{0};{1}", AnimName, PlayTime);
    }

    public override void Parse(string str)
    {
        // The base class parses the same whole string before the fields below are taken from it.
        base.Parse(str);
        string[] splits = str.Split(';');
        int index = 0;
        // Each field is optional. "Idle" sets only AnimName and leaves PlayTime at its current
        // value, such as the default 2.
        if (splits != null && splits.Length > index)
        {
            AnimName = splits[index++];
        }
        if (splits != null && splits.Length > index)
        {
            PlayTime = float.Parse(splits[index++], System.Globalization.CultureInfo.InvariantCulture);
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
        State.StateGUIItem.CreateGUIControl("AnimName_Lbl", GuiControlType.Label, "AnimName", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("AnimName", GuiControlType.InputField, AnimName.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PlayTime_Lbl", GuiControlType.Label, "PlayTime", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("PlayTime", GuiControlType.InputField, PlayTime.ToString(), new Vector3(0, _curVetical, 0));

        State.StateGUIItem.SetBackgroundHeight();
    }
}
