/*
 * Pops up a description of one skill: its icon, name, description and a type label chosen by
 * CDType. It then plays its PanelEffect, and closing simply deactivates the object.
 */
using UnityEngine;

public class SkillTipsPanel : MonoBehaviour {

	public UI2DSprite IconSprite;
	public UILabel SkillDescribe;
	public UILabel SkillName;
	public UILabel SkillType;
	public PanelEffect PanelEffect;
	private SkillData _skillData;

	/// <summary>
	/// 打开技能描述面板
	/// </summary>
	/// <param name="SkillId"></param>
	public void OpenPanel(int SkillId){
		this.gameObject.SetActive (true);
		_skillData = DataManager.SkillData.GetObject(SkillId);
		IconSprite.sprite2D = null;
		// The icon comes from the same Textures/Skill/ path that SkillItem uses.
		IconSprite.sprite2D = Common.GetSpriteFromResources (ResourceType.Textures + "/Skill/" + _skillData.IconName);
		SkillName.text = DataManager.SkillData.GetObject (SkillId).Name;
		SkillDescribe.text = DataManager.SkillData.GetObject (SkillId).Descript;
		// CDType 0 is labelled as a normal skill, and any other value as an ultimate.
		if (DataManager.SkillData.GetObject (SkillId).CDType == 0)
		{
			SkillType.text = "普通技能";
		}
		else
		{
			SkillType.text = "必杀技";
		}
		// The effect is passed false when opening, matching how HudXiaKe passes the inverse of
		// active for its own open effects.
		this.PanelEffect.Do(0, false);
	}

	/// <summary>
	/// 关闭技能描述面板
	/// </summary>
	public void ClosePanel(){
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// 按按钮关闭
	/// </summary>
	public void Invoke_Close(){
		this.ClosePanel ();
	}

}
