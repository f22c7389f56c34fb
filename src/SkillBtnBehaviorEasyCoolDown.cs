/*
 * Skill button cooldown that refills over time. A successful trigger drops the current value to
 * zero. UpdateUI then starts a linear DOTween from the current value to the maximum, lasting max
 * minus current seconds, so the value rises one unit per second. Each tween step redraws a radial
 * mask and a countdown label, and completion calls CoolDownOver.
 */
using UnityEngine;
using DG.Tweening;

public class SkillBtnBehaviorEasyCoolDown : SkillBtnBehaviorBase {

	private Tweener _tweener;

	public override void Init(SkillData skillData, bool reset = false)
	{
		base.Init(skillData,reset);
		if( reset )
		{
			// A reset starts the button full, so it is ready at once.
			_curValue = _maxValue;
		}
		UpdateUI();
	}

	public override void SetManagerUI (BattleSkillBtn managerUI)
	{
		base.SetManagerUI (managerUI);

		if (_managerUI != null ) {
			
			_managerUI.cooldownmask.fillDirection = UIBasicSprite.FillDirection.Radial360;
		}
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();

		if( _tweener != null)
		{
			// Killing the old tween first stops two tweens from writing _curValue at the same
			// time.
			_tweener.Kill(false);
		}

		if (_maxValue == _curValue) {

			ChangeCurValue(_curValue);
			UpdateDisplay();

		} else {

			// For example, a max of 10 and a current value of 4 gives a 6-second tween from 4 to
			// 10.
			_tweener = DOTween.To(ChangeCurValue,_curValue,_maxValue,_maxValue - _curValue).SetEase(Ease.Linear).OnUpdate(UpdateDisplay).OnComplete(CoolDownOver);
		}
	
	}

	public override void Update ()
	{
		base.Update ();
	}

	public override void TriggerSkillSuccess ()
	{
		base.TriggerSkillSuccess ();
		_curValue = 0f;
		UpdateUI();
	}

	public override void UpdateDisplay ()
	{
		base.UpdateDisplay ();

		if (_managerUI != null) {

			// The dark icon, mask and countdown show while cooling down or while the button is
			// disabled.
			if (_coolDown || !_managerUI.Enable) {

				_managerUI.IconTexture.color = Color.black;
				_managerUI.cooldownmask.gameObject.SetActive(true);
				_managerUI.cooltime.gameObject.SetActive(true);
				// The mask covers the remaining share, 1 minus _rate.
				_managerUI.cooldownmask.fillAmount = 1f - _rate;
				// Shows the seconds left truncated plus one, so 2.3 seconds left shows 3.
				_managerUI.cooltime.text = ((int)(_maxValue - _curValue) + 1).ToString();

				if (_managerUI.FxCD != null) {
					_managerUI.FxCD.gameObject.SetActive (false);

					if (_managerUI.FxCDTweenAlpha != null) {
						_managerUI.FxCDTweenAlpha.DOKill ();
						_managerUI.FxCDTweenAlpha.enabled = false;
					}
				}

			} else {
				_managerUI.IconTexture.color = Color.white;
				_managerUI.cooldownmask.color = new Color(1f/255,1f/255,1f/255,128f/255);
				_managerUI.cooldownmask.gameObject.SetActive(false);
				_managerUI.cooltime.gameObject.SetActive(false);
			}

		}
	}

	public override void CoolDownOver ()
	{
		base.CoolDownOver ();
		UpdateDisplay();
	}
}
