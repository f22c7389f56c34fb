/*
 * Stores the options of the skill-use behavior: a skill id and eleven flags. It round-trips them
 * through a semicolon-separated string and through an editor panel whose control keys match the
 * names OnGUI reads back.
 */
using UnityEngine;

/// <summary>
/// 使用技能状态配置
/// </summary>
public class AIBehaviorParamUseSkill : AIBehaviorParamBase
{
	public int SkillId;
	/// <summary>
	/// Clever and Face default to true; every other flag starts false and SkillId starts at 0.
	/// </summary>
	public bool Clever = true;
	public bool Face = true;
	public bool OnlyOnce;
	public bool OnlyNormalSkill;
	public bool OnlySkill1;
	public bool OnlySkill2;
	public bool OnlySkill3;
	public bool IgnoreCD;
	public bool IgnoreDistance;
	public bool JumpWhenTWuDi;
	public bool JumpIfNSFailed;
	
	/// <summary>
	/// Reads every control back from the editor panel. The bool fields expect "True" or "False"
	/// text, and bool.Parse throws on any other text; non-numeric SkillId text keeps the old value.
	/// </summary>
	public override void OnGUI()
	{
		base.OnGUI();
		
		if(State.StateGUIItem != null)
		{
			SkillId = Util.ParseOrKeep(State.StateGUIItem.GUI("SkillId"), SkillId);
			Clever = bool.Parse(State.StateGUIItem.GUI("Clever"));
			Face = bool.Parse(State.StateGUIItem.GUI("Face"));
			OnlyOnce = bool.Parse(State.StateGUIItem.GUI("OnlyOnce"));
			OnlyNormalSkill = bool.Parse(State.StateGUIItem.GUI("OnlyNormalSkill"));
			OnlySkill1 = bool.Parse(State.StateGUIItem.GUI("OnlySkill1"));
			OnlySkill2 = bool.Parse(State.StateGUIItem.GUI("OnlySkill2"));
			OnlySkill3 = bool.Parse(State.StateGUIItem.GUI("OnlySkill3"));
			IgnoreCD = bool.Parse(State.StateGUIItem.GUI("IgnoreCD"));
			IgnoreDistance = bool.Parse(State.StateGUIItem.GUI("IgnoreDistance"));
			JumpWhenTWuDi = bool.Parse(State.StateGUIItem.GUI("JumpWhenTWuDi"));
			JumpIfNSFailed = bool.Parse(State.StateGUIItem.GUI("JumpIfNSFailed"));
		}
	}
	
	public override string ToString()
	{
		// Fields are written in declaration order, twelve in all, and Parse reads them back by the
		// same positions, so a new field has to be appended at the end of both.
		return string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}", SkillId, 
			Clever, Face, OnlyOnce, OnlyNormalSkill, OnlySkill1, OnlySkill2, OnlySkill3, 
			IgnoreCD, IgnoreDistance, JumpWhenTWuDi, JumpIfNSFailed);
	}
	
	public override void Parse (string str)
	{
		// For example, "12;True;False" sets SkillId 12, Clever true and Face false and leaves the
		// other nine flags as they were. A malformed field makes int.Parse or bool.Parse throw,
		// and the fields parsed before it stay assigned.
		string[] tps = str.Split(';');
		
		int index = 0;
		// SkillId uses int.Parse without a culture argument, unlike the float fields of the other
		// param classes.
		if(tps != null && tps.Length > index) { SkillId = int.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { Clever = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { Face = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { OnlyOnce = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { OnlyNormalSkill = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { OnlySkill1 = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { OnlySkill2 = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { OnlySkill3 = bool.Parse(tps[index]); index++; }
		
		// A string holding only the first eight fields stops here, keeping IgnoreCD and the three
		// flags after it unchanged.
		if(tps != null && tps.Length > index) { IgnoreCD = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { IgnoreDistance = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { JumpWhenTWuDi = bool.Parse(tps[index]); index++; }
		if(tps != null && tps.Length > index) { JumpIfNSFailed = bool.Parse(tps[index]); index++; }
	}
	
	/// <summary>
	/// 我的GUI
	/// </summary>
	public override void InitGUI()
	{
		// Returns early once _createGUI is set, so the controls are built only once.
		if(_createGUI) { return; }
		
		base.InitGUI();
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("SkillId_Lbl", GuiControlType.Label, "技能Id", new Vector3(0, _curVetical, 0));
		
		AddVetical(-1);
		// The input field starts with SkillId as text; OnGUI reads it back under the key SkillId,
		// not the SkillId_Lbl label key.
		State.StateGUIItem.CreateGUIControl("SkillId", GuiControlType.InputField, SkillId.ToString(), new Vector3(0, _curVetical, 0));
		
		AddVetical(-1);
		// Checkboxes are seeded with bool.ToString, giving True or False, which is the text
		// bool.Parse expects in OnGUI.
		State.StateGUIItem.CreateGUIControl("Clever", GuiControlType.CheckBox, Clever.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("是否智能化");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("Face", GuiControlType.CheckBox, Face.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("主动朝向对手");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("OnlyOnce", GuiControlType.CheckBox, OnlyOnce.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("是否只播放一次");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("OnlyNormalSkill", GuiControlType.CheckBox, OnlyNormalSkill.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("只使用普攻");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("OnlySkill1", GuiControlType.CheckBox, OnlySkill1.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("只使用技能1");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("OnlySkill2", GuiControlType.CheckBox, OnlySkill2.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("只使用技能2");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("OnlySkill3", GuiControlType.CheckBox, OnlySkill3.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("只使用技能3");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("IgnoreCD", GuiControlType.CheckBox, IgnoreCD.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("忽略CD");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("IgnoreDistance", GuiControlType.CheckBox, IgnoreDistance.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("忽略施法距离");
		
		AddVetical(-1);
		State.StateGUIItem.CreateGUIControl("JumpWhenTWuDi", GuiControlType.CheckBox, JumpWhenTWuDi.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("目标无敌则跳过");
		
		AddVetical(-1);
		// OnGUI looks up each control by its key, so the creation order here only affects layout,
		// not how values are read back.
		State.StateGUIItem.CreateGUIControl("JumpIfNSFailed", GuiControlType.CheckBox, JumpIfNSFailed.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("普攻打空则跳过");
		
		State.StateGUIItem.SetBackgroundHeight();
	}
}
