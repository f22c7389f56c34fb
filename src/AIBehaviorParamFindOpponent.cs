/*
 * Holds the tuning values for finding an opponent: distance limits, follow and offset settings,
 * speed and several flags. ToString writes fourteen of these values as a semicolon-separated
 * string in a fixed order, and Parse reads the same order back. InitGUI builds one editor control
 * per value, and OnGUI reads each control back by name on every GUI frame. Numbers go through
 * float parsing and flags through bool.Parse, so a flag's text must be something bool.Parse
 * accepts, such as the True or False that bool.ToString writes. Adding a value means adding it at
 * the same position in all four methods.
 */
using UnityEngine;
using System;

/**
 * AI行为参数：寻找对手
 * */
public class AIBehaviorParamFindOpponent : AIBehaviorParamBase
{
    /// <summary>
    /// 最小距离
    /// </summary>
    public float MoveToDistanceMin;
    /// <summary>
    /// 最大距离
    /// </summary>
    public float MoveToDistanceMax;
    /// <summary>
    /// 是否跟随目标
    /// </summary>
    public bool FollowTarget = true;
    /// <summary>
    /// 目标X偏移
    /// </summary>
    public Single TargetOffsetX = 1;
    /// <summary>
    /// 目标Y偏移
    /// </summary>
    public Single TargetOffsetY = 1;
    /// <summary>
    /// 目标偏移 是否随机
    /// </summary>
    public bool OffsetRandom = true;
    /// <summary>
    /// 速度
    /// </summary>
    public Single MoveSpeed = 1;
    /// <summary>
    /// 在屏幕内时重置速度
    /// </summary>
    public bool ResetMoveSpeedInEdge;
    /// <summary>
    /// 寻找主角
    /// </summary>
    public bool FindRole;
    /// <summary>
    /// 目标在一边后偏移X的最小值
    /// </summary>
    public float OffSetRandomMinX;
    /// <summary>
    /// 跟随时的目标X偏移最小值
    /// </summary>
    public float OffsetXMinFollowCase = 1;
    /// <summary>
    /// 跟随时的目标X偏移最大值
    /// </summary>
    public float OffsetXMaxFollowCase = 1;
    /// <summary>
    /// 目标在一边后偏移Y的最小值
    /// </summary>
    public float OffSetRandomMinY;
    /// <summary>
    /// 跟随时的目标Y偏移最小值
    /// </summary>
    public float OffsetYMinFollowCase = 1;
    /// <summary>
    /// 跟随时的目标Y偏移最大值
    /// </summary>
    public float OffsetYMaxFollowCase = 1;
    /// <summary>
    /// 是否随机
    /// </summary>
    public bool UseRandom;
    /// <summary>
    /// 绘制GUI
    /// </summary>
    public override void OnGUI()
    {
        // Runs every GUI frame and copies each edited control back into its field. bool.Parse
        // throws on text it cannot read; a number field whose text cannot be read, such as an
        // empty or half-typed number, keeps its previous value.
        base.OnGUI();
        // Nothing is read until the editor item exists, so before the panel is built the fields
        // keep their parsed values.
        if (State.StateGUIItem != null)
        {
            MoveToDistanceMin = Util.ParseOrKeep(State.StateGUIItem.GUI("MoveToDistanceMin"), MoveToDistanceMin);
            MoveToDistanceMax = Util.ParseOrKeep(State.StateGUIItem.GUI("MoveToDistanceMax"), MoveToDistanceMax);
            // InitGUI seeds each checkbox with bool.ToString. Whatever GUI returns for a checkbox
            // key must stay in that True or False form.
            FollowTarget = bool.Parse(State.StateGUIItem.GUI("FollowTarget"));
            TargetOffsetX = Util.ParseOrKeep(State.StateGUIItem.GUI("TargetOffsetX"), TargetOffsetX);
            TargetOffsetY = Util.ParseOrKeep(State.StateGUIItem.GUI("TargetOffsetY"), TargetOffsetY);
            OffsetRandom = bool.Parse(State.StateGUIItem.GUI("OffsetRandom"));
            MoveSpeed = Util.ParseOrKeep(State.StateGUIItem.GUI("MoveSpeed"), MoveSpeed);
            ResetMoveSpeedInEdge = bool.Parse(State.StateGUIItem.GUI("ResetMoveSpeedInEdge"));
            FindRole = bool.Parse(State.StateGUIItem.GUI("FindRole"));
            OffsetXMinFollowCase = Util.ParseOrKeep(State.StateGUIItem.GUI("OffsetXMinFollowCase"), OffsetXMinFollowCase);
            OffsetXMaxFollowCase = Util.ParseOrKeep(State.StateGUIItem.GUI("OffsetXMaxFollowCase"), OffsetXMaxFollowCase);
            OffsetYMinFollowCase = Util.ParseOrKeep(State.StateGUIItem.GUI("OffsetYMinFollowCase"), OffsetYMinFollowCase);
            OffsetYMaxFollowCase = Util.ParseOrKeep(State.StateGUIItem.GUI("OffsetYMaxFollowCase"), OffsetYMaxFollowCase);
            UseRandom = bool.Parse(State.StateGUIItem.GUI("UseRandom"));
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
        // Each label sits on its own _curVetical row above its input, and every input or checkbox
        // name must equal a key read in OnGUI. The label gives -99 as the value that switches this
        // limit off.
        State.StateGUIItem.CreateGUIControl("MoveToDistanceMin_Lbl", GuiControlType.Label, string.Format("距目标点距离最小值(-99不使用)"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveToDistanceMin", GuiControlType.InputField, MoveToDistanceMin.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        // According to its label, the maximum also uses -99 as its off value.
        State.StateGUIItem.CreateGUIControl("MoveToDistanceMax_Lbl", GuiControlType.Label, string.Format("距目标点距离最小大值(-99不使用)"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveToDistanceMax", GuiControlType.InputField, MoveToDistanceMax.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        // Checkboxes carry their text through SetDescript instead of a separate Label control, so
        // each takes one row where a number field takes two.
        State.StateGUIItem.CreateGUIControl("FollowTarget", GuiControlType.CheckBox, FollowTarget.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("是否跟随目标");
        AddVetical(-1);
        // The labels tie TargetOffsetX and TargetOffsetY to the case without following, and the
        // four FollowCase values to the case with following.
        State.StateGUIItem.CreateGUIControl("TargetOffsetX_Lbl", GuiControlType.Label, string.Format("不跟随时的目标偏移X"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TargetOffsetX", GuiControlType.InputField, TargetOffsetX.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TargetOffsetY_Lbl", GuiControlType.Label, string.Format("不跟随时的目标偏移Y"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("TargetOffsetY", GuiControlType.InputField, TargetOffsetY.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetRandom", GuiControlType.CheckBox, OffsetRandom.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("偏移随机");
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveSpeed_Lbl", GuiControlType.Label, string.Format("行走速度"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("MoveSpeed", GuiControlType.InputField, MoveSpeed.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("ResetMoveSpeedInEdge", GuiControlType.CheckBox, ResetMoveSpeedInEdge.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("在屏幕内时重置速度");
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("FindRole", GuiControlType.CheckBox, FindRole.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("寻找主角");
        AddVetical(-1);
        // The X and Y FollowCase minimum and maximum both start at 1, so they are equal until
        // edited or parsed.
        State.StateGUIItem.CreateGUIControl("OffsetXMinFollowCase_Lbl", GuiControlType.Label, string.Format("跟随时的目标偏移X最小值"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetXMinFollowCase", GuiControlType.InputField, OffsetXMinFollowCase.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetXMaxFollowCase_Lbl", GuiControlType.Label, string.Format("跟随时的目标偏移X最大值"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetXMaxFollowCase", GuiControlType.InputField, OffsetXMaxFollowCase.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetYMinFollowCase_Lbl", GuiControlType.Label, string.Format("跟随时的目标偏移Y最小值"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetYMinFollowCase", GuiControlType.InputField, OffsetYMinFollowCase.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetYMaxFollowCase_Lbl", GuiControlType.Label, string.Format("跟随时的目标偏移Y最大值"), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("OffsetYMaxFollowCase", GuiControlType.InputField, OffsetYMaxFollowCase.ToString(), new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("UseRandom", GuiControlType.CheckBox, UseRandom.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("是否随机");
        AddVetical(-1);
        State.StateGUIItem.SetBackgroundHeight();
    }
    /// <summary>
    /// 转换成字符串，内部调用
    /// </summary>
    public override string ToString()
    {
        // Fourteen fields in a fixed order: index 0 is MoveToDistanceMin and index 13 is
        // UseRandom, and Parse must read the same order. A fresh object writes
        // 0;0;True;1;1;True;1;False;False;1;1;1;1;False.
        return string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12};{13}"
                             , MoveToDistanceMin, MoveToDistanceMax, FollowTarget, TargetOffsetX, TargetOffsetY
                             , OffsetRandom, MoveSpeed, ResetMoveSpeedInEdge, FindRole, OffsetXMinFollowCase, OffsetXMaxFollowCase
                             , OffsetYMinFollowCase, OffsetYMaxFollowCase, UseRandom);
    }
    /// <summary>
    /// 解析数据，内部调用
    /// </summary>
    public override void Parse(string str)
    {
        // Split always returns at least one element, so the first field is always attempted. An
        // empty string gives one empty field, which float.Parse rejects by throwing.
        string[] dataAry = str.Split(';');
        int index = 0;
        // Each field is read only if present, so a string with fewer than fourteen parts updates
        // the leading fields and leaves the rest unchanged. Example: 2;5;True sets the two
        // distances to 2 and 5 and FollowTarget to true, while TargetOffsetX keeps its current
        // value, 1 on a fresh object. A value appended at the end therefore still loads from
        // older, shorter strings.
        if (dataAry != null && dataAry.Length > index)
        {
            MoveToDistanceMin = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            MoveToDistanceMax = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            // bool.Parse ignores case and surrounding whitespace, so True, true and FALSE are all
            // accepted, while 1 or 0 throws.
            FollowTarget = bool.Parse(dataAry[index]);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            TargetOffsetX = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            TargetOffsetY = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            OffsetRandom = bool.Parse(dataAry[index]);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            MoveSpeed = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            ResetMoveSpeedInEdge = bool.Parse(dataAry[index]);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            FindRole = bool.Parse(dataAry[index]);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            OffsetXMinFollowCase = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            OffsetXMaxFollowCase = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            OffsetYMinFollowCase = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            OffsetYMaxFollowCase = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
            index++;
        }
        if (dataAry != null && dataAry.Length > index)
        {
            // Any fields past the fourteenth are ignored.
            UseRandom = bool.Parse(dataAry[index]);
            index++;
        }
    }
}
