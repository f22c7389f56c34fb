/*
 * Shows one skill's name and icon from the skill table. When clicked, it broadcasts its id as
 * XIAKE_SELECT_SKILL, which HudXiaKe answers by highlighting the skill and opening the skill tips.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour {

	private int _skillId;

	public int SkillId{get{return _skillId;}}
	public UILabel SkillName;
	public UI2DSprite IconSprite;
	public GameObject BottomLableRoot;

	private SkillData _skillData;

	public GameObject SelectEffect;
	/// <summary>
	/// 设置为当前ID
	/// </summary>
	/// <param name="id"></param>
	public void SetData(int id)
	{
		this._skillData = DataManager.SkillData.GetObject (id);
		this._skillId = id;
		// Only SkillName is optional; SelectEffect and IconSprite are used without a null check.
		if (this.SkillName != null)
		{
			this.SkillName.text = this._skillData.Name;
		}

		// The highlight starts off for every newly set skill.
		this.SelectEffect.SetActive (false);
		this.UpdateUI ();
	}



	/// <summary>
	/// 更新信息
	/// </summary>
	public void UpdateUI()
	{
		this.IconSprite.sprite2D = null;
		// The icon is loaded from Textures/Skill/ using the skill's IconName.
		this.IconSprite.sprite2D = Common.GetSpriteFromResources (ResourceType.Textures + "/Skill/" + this._skillData.IconName);
		this.IconSprite.MakePixelPerfect ();
	}

	/// <summary>
	/// 被点击
	/// </summary>
	public void Invoke_Select()
	{
		// Only the id is sent, and receivers look the skill up again themselves.
		Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.XIAKE_SELECT_SKILL.ToString(), this._skillId);
	}
}
