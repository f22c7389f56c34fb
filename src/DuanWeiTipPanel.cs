/*
 * Shows a reward tip popup. OpenPanel copies the given items, fills the icon, name icon and labels
 * from an optional AwardTipStruct, and shows the panel. Invoke_Close hides it and passes the
 * copied list on to the HudAwardsPanel, opening that hud first if it can't be found.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuanWeiTipPanel : MonoBehaviour {
	public AwardPanelParamas AwardParamas;
	private AwardTipStruct _data;

	private List<NewItemStruct> _rewardDatas;
	public List<NewItemStruct> RewardDatas {
		get {
			return _rewardDatas;
		}
		set {
			_rewardDatas = value;
		}
	}

	public void OpenPanel(List<NewItemStruct> items, AwardTipStruct awardtip = null) {
		// A fresh list is built, so later AddRange calls on the caller's list (HudIntegralMatch
		// keeps adding to its own) don't change what this panel later sends on.
		RewardDatas = new List<NewItemStruct>();
		for (int i = 0; i < items.Count; i++) {
			RewardDatas.Add(items[i]);
		}
		_data = awardtip;
		AwardParamas.AwardTips.SetActive(true);
		// When awardtip is null, the icons and labels keep whatever they showed last time.
		if (_data != null) {
			AwardParamas.AwardIcon.sprite2D = _data.AwardIconSprite;
			AwardParamas.AwardIcon.MakePixelPerfect();
			AwardParamas.AwardNameIcon.sprite2D = _data.AwardNameIconSprite;
			AwardParamas.AwardNameIcon.color = Common.SetIntegralDuanWeiLevelColor(_data.DuanWeiIndex);
			AwardParamas.AwardNameIcon.MakePixelPerfect();
			AwardParamas.AwardTitleLabel.text = _data.TitleName;
			AwardParamas.AwardLevelLabel.text = _data.AwardLevelName;
			AwardParamas.AwardTipLabel.text = _data.Tip;
		}
		this.gameObject.SetActive(true);
	}

	public void Invoke_Close() {
		this.gameObject.SetActive(false);
		HudAwardsPanel hudAwardsPanel = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
		if (hudAwardsPanel == null) {
			hudAwardsPanel = HudManager.Instance.OpenHud(HudType.HudAwardsPanel, false, null, true) as HudAwardsPanel;
		}
		if (hudAwardsPanel != null) {
			hudAwardsPanel.OpenMultiplyAwardsPanel(RewardDatas, 1);
		}
	}	
}
