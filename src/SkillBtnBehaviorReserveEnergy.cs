/*
 * Skill button whose mask follows _rate with no timer of its own. A successful trigger sets
 * _coolDown and redraws. UpdateDisplay draws a vertical mask filled to _rate; while _coolDown is
 * set, the mask is red and the icon black. Otherwise it hides the mask, shows FxCD and plays
 * SoundClip.
 */
using UnityEngine;
using DG.Tweening;

public class SkillBtnBehaviorReserveEnergy : SkillBtnBehaviorBase {

	public override void Init(SkillData skillData, bool reset = false)
	{
		base.Init(skillData,reset);

		if (reset) {
			// A reset starts this variant empty, the opposite of the time-based cooldown, which
			// starts full.
			this._curValue = 0f;
		}
		UpdateUI();
	}

	public override void SetManagerUI (BattleSkillBtn managerUI)
	{
		base.SetManagerUI (managerUI);
		
		if (_managerUI != null ) {

			_managerUI.cooldownmask.fillDirection = UIBasicSprite.FillDirection.Vertical;
			// This variant shows no countdown number.
			_managerUI.cooltime.gameObject.SetActive(false);
		}
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		
		UpdateDisplay ();
	}

	public override void TriggerSkillSuccess ()
	{
		base.TriggerSkillSuccess ();
		this._coolDown = true;
		UpdateUI();
	}

	public override void UpdateDisplay ()
	{
		base.UpdateDisplay ();

		if (_managerUI != null) {
			
			_managerUI.cooldownmask.fillAmount = _rate;
			
			if (_coolDown) {
				_managerUI.cooldownmask.gameObject.SetActive(true);
				_managerUI.cooldownmask.color = new Color(1,0,0,1);
				_managerUI.IconTexture.color = Color.black;
				if (_managerUI.FxCD != null) {
					_managerUI.FxCD.gameObject.SetActive (false);
				}
			} else {
				_managerUI.IconTexture.color = Color.white;
				_managerUI.cooldownmask.gameObject.SetActive(false);
				if (_managerUI.FxCD != null) {
					_managerUI.FxCD.gameObject.SetActive (true);
				}
				// SoundClip plays on every redraw that finds _coolDown false, not only once when
				// it clears.
				if( _managerUI.SoundClip != null )
				{
					_managerUI.SoundClip.Play();
				}
			}
			
		}
	}

	public override void CoolDownOver ()
	{
		base.CoolDownOver ();
	}
}
