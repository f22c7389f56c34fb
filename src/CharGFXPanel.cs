/*
 * Shows the selected card's attack, defence and health, plus a fighting-capacity figure derived
 * from them, or dashes when the user doesn't own the card. SetData reads the owned star count from
 * the login record and adds the card's CardStarShowAdd. It picks that star's entry from each
 * '|'-separated base value string, adds the fashion bonus from ProxyUser, and writes the totals to
 * the labels.
 */
using UnityEngine;

public class CharGFXPanel : MonoBehaviour {

	public UILabel CurAddAttackLbl;
	public UILabel CurAddDefenceLbl;
	public UILabel CurAddHealthLbl;

	private int _curStar;

	public UILabel CurZDL;

	private CardInfo _cardInfo;
	private CardData _cardData;

	/// <summary>
	/// Attack goes in x, defence in y and health in z, so the fashion bonus vector can be added in
	/// one step.
	/// </summary>
	private Vector3 _curStarGFX;

	/// <summary>
	/// Opens the panel.
	/// </summary>
	public void OpenPanel()
	{
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Updates the UI.
	/// </summary>
	/// <param name="cardInfo">Card info.</param>
	public void SetData(CardInfo cardInfo)
	{
		this._cardInfo = cardInfo;

		this._cardInfo = cardInfo;
		_cardData = DataManager.CardData.GetObject(this._cardInfo.CardId);

		_curStarGFX = Vector3.zero;
		// Unowned cards stop here with placeholders, and _curStar keeps whatever value it had
		// before.
		if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardInfo.CardId))
		{
			this.CurAddAttackLbl.text = "--";
			this.CurAddDefenceLbl.text = "--";
			this.CurAddHealthLbl.text = "--";
			this.CurZDL.text = "[fee11b]战力:[-] [ffffff]--[-]";
			return;
		}

		// Star numbers start at 1. With 2 stars owned and CardStarShowAdd of 1, _curStar is 3, so
		// index 2 of each value list is read below.
		this._curStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[this._cardInfo.CardId] + _cardData.CardStarShowAdd;

		this._curStarGFX.x = Util.GetIntArrayFromString(_cardData.BaseAttackValue, '|')[this._curStar - 1];
		this._curStarGFX.y = Util.GetIntArrayFromString(_cardData.BaseDefenceValue, '|')[this._curStar - 1];
		this._curStarGFX.z = Util.GetIntArrayFromString(_cardData.BaseHealthValue, '|')[this._curStar - 1];


		this._curStarGFX += ProxyUser.Instance.CalculateThisCardFashionValue(_cardInfo.CardId);

		this.CurAddAttackLbl.text = this._curStarGFX.x.ToString();
		this.CurAddDefenceLbl.text = this._curStarGFX.y.ToString();
		this.CurAddHealthLbl.text = this._curStarGFX.z.ToString ();


		// The float totals are cast to int before the fighting capacity is computed, and the same
		// totals are shown in the labels above.
		this.CurZDL.text = "[fee11b]战力:[-] [ffffff] " + Common.CalculateFightingCapacity((int)_curStarGFX.x, (int)_curStarGFX.y, (int)_curStarGFX.z).ToString() + "[-]";

	}

	/// <summary>
	/// Closes the panel.
	/// </summary>
	public void ClosePanel()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Invoke_s the close.
	/// </summary>
	public void Invoke_Close()
	{
		this.ClosePanel();
	}
}
