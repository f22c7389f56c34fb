/*
 * Holds the minimum and maximum wait time, stores them as "min;max" text, and shows them in the
 * editor as two labelled input fields.
 */
using UnityEngine;

/// <summary>
/// 等待状态配置
/// </summary>
public class AIBehaviorParamWait : AIBehaviorParamBase
{
	public float WaitTimeMin = 2;
	public float WaitTimeMax = 2;
	
	public override void OnGUI()
	{
		base.OnGUI();
		
		if(State.StateGUIItem != null)
		{
			WaitTimeMin = Util.ParseOrKeep(State.StateGUIItem.GUI("WaitTimeMin"), WaitTimeMin);
			WaitTimeMax = Util.ParseOrKeep(State.StateGUIItem.GUI("WaitTimeMax"), WaitTimeMax);
		}
	}
	
	public override string ToString()
	{
		return string.Format("{0};{1}", WaitTimeMin, WaitTimeMax);
	}
	
	public override void Parse (string str)
	{
		// The base class parses the same string first; both times are then read with the invariant
		// culture.
		base.Parse (str);
		
		string[] tps = str.Split(';');
		
		int index = 0;
		if(tps != null && tps.Length > index)
			WaitTimeMin = float.Parse(tps[index], System.Globalization.CultureInfo.InvariantCulture);
		
		// The index advances whether or not the first field existed: "4" sets min 4 and leaves max
		// unchanged, while "1.5;3" sets min 1.5 and max 3.
		index ++;
		if(tps != null && tps.Length > index)
			WaitTimeMax = float.Parse(tps[index], System.Globalization.CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// 我的GUI
	/// </summary>
	public override void InitGUI()
	{
		// Returns early once _createGUI is set, so the panel is built only once.
		if(_createGUI) { return; }
		
		base.InitGUI();
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("WaitTimeMin_Lbl", GuiControlType.Label, "等待时间最小值", new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("WaitTimeMin", GuiControlType.InputField, WaitTimeMin.ToString(), new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("WaitTimeMax_Lbl", GuiControlType.Label, "等待时间最大值", new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("WaitTimeMax", GuiControlType.InputField, WaitTimeMax.ToString(), new Vector3(0, _curVetical, 0));
		AddVetical(-1);
		
		State.StateGUIItem.SetBackgroundHeight();
	}
}
