/*
 * Holds the settings of the retreat behavior and converts them to and from a semicolon-separated
 * string for storage. It also builds an editor panel and reads it back. InitGUI creates controls
 * under keys that OnGUI reads by the same names, and ToString and Parse must keep the same field
 * order.
 */
using UnityEngine;

/// <summary>
/// 远离状态配置
/// </summary>
public class AIBehaviorParamLeaveOpponent : AIBehaviorParamBase
{
	public bool OppositeDirection;
	public bool TurnWhenEdge;
	public float LeaveTimeMin = 2;
	public float LeaveTimeMax = 2;
	public float YOffset = 0.2f;
	
	public override void OnGUI()
	{
		base.OnGUI();
		
		if(State.StateGUIItem != null)
		{
			// Numeric fields pass their current value to Util.ParseOrKeep as the second argument,
			// while the two checkboxes use bool.Parse, which accepts only True or False text
			// (ignoring case) and throws otherwise.
			LeaveTimeMin = Util.ParseOrKeep(State.StateGUIItem.GUI("LeaveTimeMin"), LeaveTimeMin);
			LeaveTimeMax = Util.ParseOrKeep(State.StateGUIItem.GUI("LeaveTimeMax"), LeaveTimeMax);
			OppositeDirection = bool.Parse(State.StateGUIItem.GUI("OppositeDirection"));
			TurnWhenEdge = bool.Parse(State.StateGUIItem.GUI("TurnWhenEdge"));
			YOffset = Util.ParseOrKeep(State.StateGUIItem.GUI("YOffset"), YOffset);
		}
	}
	
	public override string ToString()
	{
		// The order is min time, OppositeDirection, TurnWhenEdge, max time, YOffset, which is not
		// the declaration order; Parse reads the same positions.
		return string.Format("{0};{1};{2};{3};{4}", LeaveTimeMin, OppositeDirection, TurnWhenEdge, LeaveTimeMax, YOffset);
	}
	
	public override void Parse (string str)
	{
		// For example, "3;True;False;5;0.2" sets min 3, opposite on, turn off, max 5 and YOffset
		// 0.2. A shorter string leaves the missing trailing fields unchanged, and an empty string
		// yields one empty field, which float.Parse rejects.
		string[] tps = str.Split(';');
		
		int index = 0;
		if(tps != null && tps.Length > index) { LeaveTimeMin = float.Parse(tps[index], System.Globalization.CultureInfo.InvariantCulture); index++; }
		if(tps != null && tps.Length > index) { OppositeDirection = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { TurnWhenEdge = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { LeaveTimeMax = float.Parse(tps[index], System.Globalization.CultureInfo.InvariantCulture); index++; }
		if(tps != null && tps.Length > index) { YOffset = float.Parse(tps[index], System.Globalization.CultureInfo.InvariantCulture); index++; }
	}
	
	/// <summary>
	/// 我的GUI
	/// </summary>
	public override void InitGUI()
	{
		// Returns early once _createGUI is set, so the panel is not built twice.
		if(_createGUI) { return; }
		
		base.InitGUI();
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("LeaveTimeMin_Lbl", GuiControlType.Label, "远离时间最小值", new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("LeaveTimeMin", GuiControlType.InputField, LeaveTimeMin.ToString(), new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("LeaveTimeMax_Lbl", GuiControlType.Label, "远离时间最大值", new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("LeaveTimeMax", GuiControlType.InputField, LeaveTimeMax.ToString(), new Vector3(0, _curVetical, 0));
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("OppositeDirection", GuiControlType.CheckBox, OppositeDirection.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("与敌人完全相反");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("TurnWhenEdge", GuiControlType.CheckBox, TurnWhenEdge.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("碰壁了就回头");

		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("YOffset_Lbl", GuiControlType.Label, "Y轴方向随机偏移", new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("YOffset", GuiControlType.InputField, YOffset.ToString(), new Vector3(0, _curVetical, 0));
		
		State.StateGUIItem.SetBackgroundHeight();
	}
}
