/*
 * Fills the role detail view for one card: a scaled card thumbnail, one skill icon per skill id of
 * the character, a description text picked by a server switch, and two talent items (the regular
 * talent and the awakening talent). Init must run before SetData, because it stores the manager
 * and creates the talent items that UpdateTianFuItemDisplay fills in. Clicking either talent item
 * opens the manager's tips panel with that item's skill data.
 */
using UnityEngine;
using System.Collections.Generic;

public class XiaKeRoleDetailPanel : MonoBehaviour 
{
	public UILabel RoleText;

	private CardInfo _selectCard;
	public Card DisplayCard;
	private CardData _cardData;

	public GameObject Grid;
	public List<SkillItem> SkillItems;

	public GameObject CardPos;


	private int[]  _curSkillId;
	private HudXiaKe _manager;

	private CardData _tempCard;

	private XiaKeTianFuItem _tianFuItem1;
	public Transform TianFuItemRoot;

	private XiaKeTianFuItem _jueXingItem1;
	public Transform JueXingItemRoot;

	public void Init(HudXiaKe manager)
	{
		_manager = manager;
		
		InitTianFuItems();
	}

	public void SetData(CardInfo selectCard)
	{
		_selectCard = selectCard;
		//缩略图
		if (DisplayCard == null)
		{
			DisplayCard = ((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Card"))).GetComponent<Card>();
			DisplayCard.transform.parent = CardPos.transform;
			DisplayCard.transform.localPosition = Vector3.zero;
			DisplayCard.transform.localScale = new Vector3(1.45f,1.45f,1.45f);
		}
		_cardData = DataManager.CardData.GetObject((int)_selectCard.CardId);

		DisplayCard.Init(DataManager.CharacterData.GetObject(_selectCard.CardId), _selectCard.CardStar);
		DisplayCard.CardLevelSprite.gameObject.SetActive(false);
		DisplayCard.BoxCollider2d.enabled = false;

		foreach (GameObject SimpleStars in DisplayCard.m_stars)
		{
			SimpleStars.SetActive(false);
		}

		_curSkillId = Util.GetIntArrayFromString(DataManager.CharacterData.GetObject(_selectCard.CardId).Skills, ',');

		// Skill icons are destroyed and rebuilt on every call, one per id in the character's
		// ','-separated Skills string.
		if (SkillItems != null && SkillItems.Count != 0)
		{
			for (int i = 0; i < SkillItems.Count; i++)
			{
				Destroy(SkillItems[i].gameObject);
			}
		}
		SkillItems.Clear();

		if (SkillItems == null || SkillItems.Count == 0)
		{
			SkillItems = new List<SkillItem>();

			if (_curSkillId != null)
			{
				for (int i = 0; i < _curSkillId.Length; i++)
				{
					SkillItem skillItem =((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/SkillItem"))).GetComponent<SkillItem>();
					skillItem.transform.parent = Grid.transform;
					skillItem.transform.localScale = new Vector3(0.82f, 0.82f, 0.82f);
					SkillItems.Add(skillItem);
				}

				// Icons are spaced 100 units apart. One icon sits at 100, two at 50 and 150, three
				// at 0, 100 and 200. With more than three, the extra icons keep their default
				// position.
				if (SkillItems.Count == 1)
				{
					SkillItems[0].transform.localPosition = new Vector3(100, 0, 0);
				}

				if (SkillItems.Count == 2)
				{
					SkillItems[0].transform.localPosition = new Vector3(50, 0, 0);
					SkillItems[1].transform.localPosition = new Vector3(150, 0, 0);
				}

				if (SkillItems.Count == 3)
				{
					SkillItems[0].transform.localPosition = new Vector3(0, 0, 0);
					SkillItems[1].transform.localPosition = new Vector3(100, 0, 0);
					SkillItems[2].transform.localPosition = new Vector3(200, 0, 0);
				}
			}
		}

		for (int i = 0; i < SkillItems.Count; i++)
		{
		    SkillItems[i].SetData(_curSkillId[i]);
		}

		RefreshRoleDescribe(selectCard.CardId);

		UpdateUI();
	}

	public void UpdateUI()
	{
		UpdateTianFuItemDisplay();
	}

	public void RefreshRoleDescribe(int id)
	{
		_tempCard = DataManager.CardData.GetObject(id);
		// When the CardName switch is Close, CommentNoIp is used if it is non-empty. In every
		// other case Comment is shown.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)ControlState.Close)
		{
			RoleText.text = _tempCard.Comment;
		}
		else
		{
			if (string.IsNullOrEmpty(_tempCard.CommentNoIp))
			{
				RoleText.text = _tempCard.Comment;
			}
			else
			{
				RoleText.text = _tempCard.CommentNoIp;
			}
		}
	}

	/// <summary>
	/// Switches on the select effect only for icons whose SkillId matches, and switches it off for
	/// all others.
	/// </summary>
	public void ShowSelectEffect(int SkillId)
	{
		foreach (var item in SkillItems)
		{
			if (item.SkillId == SkillId)
			{
				item.SelectEffect.SetActive(true);
			}
			else
			{
				item.SelectEffect.SetActive(false);
			}
		}
	}

	public void InitTianFuItems()
	{
		// The null checks mean repeated Init calls reuse the two items instead of creating
		// duplicates. Each lambda captures its own block-local item, so each click reports the
		// right item.
		if (_tianFuItem1 == null)
		{
			XiaKeTianFuItem item = ((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/TianFuItem"))).GetComponent<XiaKeTianFuItem>();
			item.transform.parent = TianFuItemRoot;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			item.gameObject.SetActive(false);
			item.Init(() => ClickItem(item),1.08f);
			_tianFuItem1 = item;
		}

		if (_jueXingItem1 == null)
		{
			XiaKeTianFuItem item = ((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/TianFuItem"))).GetComponent<XiaKeTianFuItem>();
			item.transform.parent = JueXingItemRoot;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			item.gameObject.SetActive(false);
			item.Init(() => ClickItem(item),1.08f);
			_jueXingItem1 = item;
		}
	}

	public void UpdateTianFuItemDisplay()
	{
		// Does nothing until SetData has loaded a card.
		if (_cardData == null)
		{
			return;
		}

		// Star is 1 for an unowned card, otherwise the owned star plus CardStarShowAdd. The
		// awakening item then uses the maximum star, which is the number of fragment-cost entries
		// plus CardStarShowAdd.
		int star = 1;
		if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_cardData.ID))
		{
			star = ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_cardData.ID] + _cardData.CardStarShowAdd;
		}

		int[] tempIds = Util.GetIntArrayFromString(_cardData.PassiveSkill, '|');
		PassiveSkillData passiveSkillData = DataManager.PassiveSkillData.GetObject(tempIds[star-1]);
		_tianFuItem1.SetData (_cardData, star, false);
		_tianFuItem1.gameObject.SetActive(true);
		_tianFuItem1.StarRoot.SetActive(false);
		_tianFuItem1.JueXingRoot.SetActive(false);
		_tianFuItem1.LockObj.SetActive(false);

		star = Util.GetIntArrayFromString(_cardData.CardFragMentNum, ';').Length + _cardData.CardStarShowAdd;
		_jueXingItem1.SetData (_cardData, star, true);
		_jueXingItem1.gameObject.SetActive(true);
		_jueXingItem1.StarRoot.SetActive(false);
		_jueXingItem1.JueXingRoot.SetActive(false);
		_jueXingItem1.StarRoot.SetActive(false);
		_jueXingItem1.LockObj.SetActive(false);
	}

	/// <summary>
	/// Opens the tips panel with the star, skill data and awakening flag held by the clicked item,
	/// not with values worked out again here.
	/// </summary>
	public void ClickItem(XiaKeTianFuItem item)
	{
		_manager.TianFuTipsPanel.OpenPanel (_selectCard, item.PassiveSkillData, item.ShowStar, item.JueXing);
	}

}
