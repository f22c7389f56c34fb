/*
 * Shows a tooltip for one passive skill. OpenPanel activates the panel and picks an icon. It fills
 * the description from the skill's tip and parameters, and switches the title and star row on the
 * juexing flag. It then shows or hides an unlock hint based on the card's star count or whether
 * the user owns it. ClosePanel and its button hook Invoke_Close only deactivate the object.
 */
using UnityEngine;

public class TianFuTipsPanel : MonoBehaviour
{
	public UI2DSprite IconSprite;

	private string _cardName;

	public UILabel StarLbl;

	public UILabel DescriptLbl;

	public UILabel MaxTips;

	public UILabel NameLbl;

	public UILabel TitleLbl;

	public GameObject StarRoot;

	public PanelEffect PanelEffect;

	private CardData _cardData;

	public void OpenPanel(CardInfo cardInfo, PassiveSkillData data, int showStar, bool juexing)
	{
		gameObject.SetActive(true);
		if (cardInfo != null)
		{
			_cardName = DataManager.CharacterData.GetObject(cardInfo.CardId).ModelName;
			_cardData = DataManager.CardData.GetObject((int)cardInfo.CardId);
			// The icon is reset before loading, so a lookup that yields nothing leaves it empty.
			IconSprite.sprite2D = null;
			if (!juexing)
			{
				IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/TianFu/" + _cardName + "_TianFu");
			}
			else
			{
				IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/TianFu/" + data.IconName);
			}
		}
		// Both ';' and '|' become one separator. For example, "10;20|5" becomes "10|20|5", and its
		// split parts fill {0}, {1} and {2} in the tip text.
		string strFormat = data.PassiveSkillParam.Replace(';', '|');
		string[] args = Util.GetStringArrayFromString(strFormat, '|');
		// The whole formatted tip is wrapped in an NGUI colour tag.
		DescriptLbl.text = string.Format("[623323]" + data.Tips + "[-]", args);
		if (juexing)
		{
			StarRoot.SetActive(false);
			TitleLbl.text = "觉醒";
		}
		else
		{
			StarRoot.SetActive(true);
			TitleLbl.text = "普通天赋";
		}
		if (juexing)
		{
			// The hint stays visible unless the star count plus the card's display offset equals
			// exactly 5. For example, star 3 with offset 2 hides it.
			if (cardInfo.CardStar + _cardData.CardStarShowAdd != 5)
			{
				MaxTips.text = "[ef1e02]侠客升星至满星后[-][623323]可解锁[-]";
				MaxTips.gameObject.SetActive(true);
			}
			else
			{
				MaxTips.gameObject.SetActive(false);
			}
		}
		else if (cardInfo != null && !ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardInfo.CardId))
		{
			// Reached only in the non-juexing case, for a card id missing from the user's owned
			// cards.
			MaxTips.text = "[ef1e02]获得侠客后[-][623323]可解锁[-]";
			MaxTips.gameObject.SetActive(true);
		}
		else
		{
			MaxTips.gameObject.SetActive(false);
		}
		NameLbl.text = data.Title.ToString();
		// The star label shows the caller's showStar, not the card's own star value.
		StarLbl.text = showStar.ToString();
		PanelEffect.Do();
	}

	public void ClosePanel()
	{
		gameObject.SetActive(false);
	}

	public void Invoke_Close()
	{
		ClosePanel();
	}
}
