/*
 * Bottom bar showing the player's total attribute bonuses. RefreshBottomInfo adds the card and
 * fashion vectors from ProxyUser (x attack, y defence, z health) and caches the sum in
 * _RateResult. It shows that sum as '+' values. When the instruction popup opens, RefreshADHInfo
 * reuses the cached vector as percentages of the player-level base stats. PlayImprovementFx shows
 * and plays every effect that Init hid.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class XiaKeBottomPanel : MonoBehaviour
{
	public UILabel AddAttack;

	public UILabel AddDefence;

	public UILabel AddHealth;

	public List<Animation> Fxs;

	/// <summary>
	/// Written only by RefreshBottomInfo. RefreshADHInfo reads it without recomputing, so it holds
	/// the values from the last refresh.
	/// </summary>
	private Vector3 _RateResult;

	public UILabel BaseAttLbl;

	public UILabel RateAttLbl;

	public UILabel TotalAttLbl;

	public UILabel BaseDefLbl;

	public UILabel RateDefLbl;

	public UILabel TotalDefLbl;

	public UILabel BaseHpLbl;

	public UILabel RateHpLbl;

	public UILabel TotalHpLbl;

	public GameObject InstructionPanelRoot;

	public void Init(HudXiaKe manager)
	{
		foreach (Animation fx in Fxs)
		{
			fx.gameObject.SetActive(false);
		}
		UpdateUI();
		InstructionPanelRoot.SetActive(false);
	}

	public void UpdateUI()
	{
		RefreshBottomInfo();
	}

	public void RefreshBottomInfo()
	{
		_RateResult = ProxyUser.Instance.CalculateAllCardsValue() + ProxyUser.Instance.CalculateFashionsValue();
		AddAttack.text = "+" + _RateResult.x;
		AddDefence.text = "+" + _RateResult.y;
		AddHealth.text = "+" + _RateResult.z;
	}

	public void PlayImprovementFx()
	{
		foreach (Animation fx in Fxs)
		{
			fx.gameObject.SetActive(true);
			fx.Play();
		}
	}

	public void Invoke_XiaKeInstruction()
	{
		// Labels are filled before the popup is shown, so it never appears with stale numbers.
		RefreshADHInfo();
		InstructionPanelRoot.SetActive(true);
	}

	public void RefreshADHInfo()
	{
		Vector3 baseValue = Vector3.zero;
		UserLevelData levelData = DataManager.UserLevelData.GetObject(ProxyUser.Instance.RecLogin.UserInfo.Lv);
		// Base stats come from the level table row for the user's current level.
		baseValue = new Vector3(levelData.BaseAttack, levelData.BaseDefence, levelData.BaseHealth);
		BaseAttLbl.text = baseValue.x.ToString();
		BaseDefLbl.text = baseValue.y.ToString();
		BaseHpLbl.text = baseValue.z.ToString();
		RateAttLbl.text = _RateResult.x + "%";
		RateDefLbl.text = _RateResult.y + "%";
		RateHpLbl.text = _RateResult.z + "%";
		// The total is base times rate percent, rounded. For example, base 200 at 15% gives
		// 200*15/100 = 30.
		TotalAttLbl.text = Mathf.RoundToInt(baseValue.x * _RateResult.x / 100f).ToString();
		TotalDefLbl.text = Mathf.RoundToInt(baseValue.y * _RateResult.y / 100f).ToString();
		TotalHpLbl.text = Mathf.RoundToInt(baseValue.z * _RateResult.z / 100f).ToString();
	}

	public void Invoke_CloseInstruction()
	{
		InstructionPanelRoot.SetActive(false);
	}
}
