/*
 * Holds the settings for a speech-bubble behaviour: the text, whether it shows only once, its
 * duration and scale, whether the text comes from the spawner instead (AutoTalk), and an audio
 * string. ToString and Parse use six ';'-separated fields. InitGUI builds input fields and
 * checkboxes, and OnGUI reads their values back on every call.
 */
using UnityEngine;
using System;

/// <summary>
/// 喊话
/// </summary>
public class AIBehaviorParamTalkPaoPao : AIBehaviorParamBase
{
    /// <summary>
    /// TalkContent and Audio start empty rather than null. This lets InitGUI call ToString on them
    /// and lets ToString call Replace on TalkContent.
    /// </summary>
    public string TalkContent = string.Empty;
    public bool OnlyOnce;
    /// <summary>
    /// Duration and Scale are passed to the bubble as they are. With AutoTalk, the duration comes
    /// from the spawner text instead, while Scale is still used.
    /// </summary>
    public float Duration = 3f;
    public bool AutoTalk;
    public float Scale = 1f;
    public string Audio = string.Empty;

    public override void OnGUI()
    {
        base.OnGUI();

        if (State.StateGUIItem != null)
        {
            TalkContent = State.StateGUIItem.GUI("TalkContent");
            // Checkbox values come back as text and go through bool.Parse. This matches the
            // "True"/"False" text that InitGUI seeds them with through ToString.
            OnlyOnce = bool.Parse(State.StateGUIItem.GUI("OnlyOnce"));
            Duration = Util.ParseOrKeep(State.StateGUIItem.GUI("Duration"), Duration);
            AutoTalk = bool.Parse(State.StateGUIItem.GUI("AutoTalk"));
            Scale = Util.ParseOrKeep(State.StateGUIItem.GUI("Scale"), Scale);
            Audio = State.StateGUIItem.GUI("Audio");
        }
    }
    public override string ToString()
    {
        // Field order is TalkContent;OnlyOnce;Duration;AutoTalk;Scale;Audio. Bools are written as
        // True/False, which bool.Parse reads back. A ';' inside TalkContent is written full-width,
        // so it does not shift the later fields.
        return string.Format("{0};{1};{2};{3};{4};{5}", TalkContent.Replace(';', '；'), OnlyOnce, Duration, AutoTalk, Scale, Audio);
    }

    public override void Parse(string str)
    {
        // Fields are read in the order ToString writes them, each only if present. "Hi;True" sets
        // TalkContent and OnlyOnce and leaves Duration at 3, AutoTalk false, Scale 1 and Audio
        // empty. Full-width semicolons written by ToString stay full-width in TalkContent after
        // parsing.
        string[] splits = str.Split(';');
        int index = 0;
        if (splits != null && splits.Length > index)
        {
            TalkContent = splits[index];
            index++;
        }
        if (splits != null && splits.Length > index)
        {
            OnlyOnce = bool.Parse(splits[index]);
            index++;
        }
        if (splits != null && splits.Length > index)
        {
            Duration = float.Parse(splits[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (splits != null && splits.Length > index)
        {
            AutoTalk = bool.Parse(splits[index]);
            index++;
        }
        if (splits != null && splits.Length > index)
        {
            Scale = float.Parse(splits[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (splits != null && splits.Length > index)
        {
            Audio = splits[index];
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
        State.StateGUIItem.CreateGUIControl("TalkContent_Lbl", GuiControlType.Label, "喊话内容", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TalkContent", GuiControlType.InputField, TalkContent.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        // The checkboxes have no separate label control. SetDescript carries their text instead.
        State.StateGUIItem.CreateGUIControl("OnlyOnce", GuiControlType.CheckBox, OnlyOnce.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("是否只播放一次");
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Duration_Lbl", GuiControlType.Label, "冒泡时间", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Duration", GuiControlType.InputField, Duration.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("AutoTalk", GuiControlType.CheckBox, AutoTalk.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("智能喊话");
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Scale_Lbl", GuiControlType.Label, "大小", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Scale", GuiControlType.InputField, Scale.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Audio_Lbl", GuiControlType.Label, "配音", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Audio", GuiControlType.InputField, Audio.ToString(), new Vector3(0, _curVetical, 0));

        State.StateGUIItem.SetBackgroundHeight();
    }
}
