/*
 * Drives the right-hand panel for one selected card. SetData caches the card's info and its config
 * row, works out how many stars to show, then calls UpdateUI, which refreshes the talent and
 * awakening icons, fragment progress, gift button, fighting-power label and the hero and card
 * display. Init1 must run before anything else, because most members reach the manager, the talent
 * panel or the tips panel through _manager. The Invoke_ button handlers read the cached card and
 * then open other HUDs, send requests through ProxyUser, or load the test scene. NeedGiftBtn
 * records in _useLottery which gift source applies, and Invoke_GiftButton relies on that stored
 * value.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class XiaKeRightPanel : MonoBehaviour
{
	private CardInfo _selectCardInfo;
	private CardData _selectCardData;
	private HudXiaKe _manager;

	public HeroCard Hero;
	public Card DisplayCard;
	public Transform CardPos;
	public UI2DSprite BigCardLevel;
	public Transform StarsRoot;
	public List<GameObject> Stars;
	public GameObject RoleDetailPanel;
	public GameObject RightBtnsPanel;
	public XiaKeTianFuPanel XiaKeTianFuPanel;
	public CharGFXPanel CharGFXPanel;
	public RedPoint RedPoint;
	/// <summary>
	/// Star count drawn by the Stars objects, set in SetData: the raw CardStar plus the config's
	/// CardStarShowAdd, except that zero stays zero.
	/// </summary>
	private int _showStarLevel;

	public GameObject TuJianBtn;
	public UILabel RoleZhanLi;
	public UI2DSprite TianFuSprite;
	public UI2DSprite TianFuLock;
	public UI2DSprite JueXingSprite;
	public UI2DSprite JueXingLock;
	public GameObject ArrowRoot;
	private PassiveSkillData _maxStarPassiveSkillData;

	public UILabel CurMaxSuiPianLbl;
	public UI2DSprite SuiPianProgressSprite;
	public GameObject UpgradeStarFlag;
	public GameObject ZhaoMuFlag;
	public UILabel CurCollectAddPropertyLbl;
	public GameObject CollectAddPropertyArrow;
	public UILabel NextCollectAddPropertyLbl;
	public UI2DSprite UpgradeBtn;
	public UILabel WenZiShuoMing;
	public Animator UpgradeStarFx;

	private bool _fullStar;
	/// <summary>
	/// Both counts are refreshed only by UpdateBottomPanelDisplay, so NeedSuiPian and CurSuiPian
	/// hold the values from the last UI refresh.
	/// </summary>
	private int _needSuiPian;
	private int _curSuiPian;

	public GameObject GiftBtn;
	/// <summary>
	/// Set as a side effect of NeedGiftBtn and read later by Invoke_GiftButton to choose between
	/// the lottery HUD and the gift-bag HUD.
	/// </summary>
	private bool _useLottery;

	public CardInfo SelectCardInfo
	{
		get
		{
			return _selectCardInfo;
		}
	}

	public CardData SelectCardData
	{
		get
		{
			return _selectCardData;
		}
	}

	public HudXiaKe Manager
	{
		get
		{
			return _manager;
		}
	}

	/// <summary>
	/// Stores the owning HUD and prepares the talent panel. This must run before SetData or any
	/// Invoke_ handler, since those go through _manager.
	/// </summary>
	public void Init1(HudXiaKe manager)
	{
		_manager = manager;

		XiaKeTianFuPanel.Init(this);
		CharGFXPanel.ClosePanel();
		ArrowRoot.SetActive(false);
	}

	public void Init()
	{
		Hero.Init();

		XiaKeTianFuPanel.gameObject.SetActive(false);
		CharGFXPanel.gameObject.SetActive(false);
		// Brings the picture-gallery button in line with the server's current switch state right
		// away, without waiting for a broadcast.
		OnServerControl();
	}

	public void ChangeFashion(FashionData fashionData, ItemType itemType)
	{
		// The hero model changes only when the fashion belongs to the selected character, but the
		// test weapon or skin id is updated either way.
		if (_selectCardInfo != null && fashionData.CharacterId == _selectCardInfo.CardId)
		{
			Hero.ChangeFashion(fashionData, itemType);
		}

		if (itemType == ItemType.Weapon)
		{
			ConfigManager.Instance.TestWeaponId = fashionData.Id;
		}
		else if (itemType == ItemType.Skin)
		{
			ConfigManager.Instance.TestSkinId = fashionData.Id;
		}
	}

	public void SetData(CardInfo  cardInfo)
	{
		_selectCardInfo = cardInfo;
		_selectCardData = DataManager.CardData.GetObject((int)_selectCardInfo.CardId);

		// Example: CardStar 3 with CardStarShowAdd 1 shows 4 stars, while an unowned card at
		// CardStar 0 shows none.
		_showStarLevel = _selectCardInfo.CardStar;
		if (_selectCardInfo.CardStar != 0)
		{
			_showStarLevel = _selectCardInfo.CardStar + _selectCardData.CardStarShowAdd;
		}
		UpdateUI();
	}

	/// <summary>
	/// Pair each call with ReleaseListener, passing the same OnServerControl delegate, so the
	/// broadcast stops reaching this panel once it is closed.
	/// </summary>
	public void AddListener()
	{
		BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControl);
	}

	public void ReleaseListener()
	{
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControl);
	}

	/// <summary>
	/// Needs _selectCardInfo and _selectCardData already set by SetData. Icons are loaded from
	/// Textures/TianFu using the character's model name and the max-star passive skill's icon name.
	/// </summary>
	public void UpdateUI()
	{
		string charImgNname = DataManager.CharacterData.GetObject((byte)_selectCardData.ID).ModelName;
		TianFuSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/TianFu/" + charImgNname + "_TianFu", false);
		
		_maxStarPassiveSkillData = DataManager.PassiveSkillData.GetObject(SelectCardData.MaxStarPassiveSkill);
		JueXingSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures +"/TianFu/"+_maxStarPassiveSkillData.IconName, false);

		// A card missing from the user's Cards dictionary is not owned, so both icons are tinted
		// black and their locks are shown.
		if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardInfo.CardId))
		{
			TianFuSprite.color = Color.black;
			TianFuLock.gameObject.SetActive(true);
			JueXingSprite.color = Color.black;
			JueXingLock.gameObject.SetActive(true);
		}
		else
		{
			TianFuSprite.color = Color.white;
			TianFuLock.gameObject.SetActive(false);
			// The awakening icon unlocks only when the displayed star total is exactly 5.
			if (_selectCardInfo.CardStar + _selectCardData.CardStarShowAdd == 5)
			{
				JueXingSprite.color = Color.white;
				JueXingLock.gameObject.SetActive(false);
			}
			else
			{
				JueXingSprite.color = Color.black;
				JueXingLock.gameObject.SetActive(true);
			}
		}

		// Hides any star-upgrade effect that is still running. PlayUpgradeStarFx shows it again,
		// so the effect lasts only until the next refresh.
		UpgradeStarFx.gameObject.SetActive(false);

		Hero.UpdateUI(_selectCardInfo, false);
		ConfigManager.Instance.TestWeaponId = _selectCardInfo.WeaponId;
		ConfigManager.Instance.TestSkinId = _selectCardInfo.SkinId;
		Hero.SetBigEffect();

		UpdateBottomPanelDisplay();
		RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.侠客_升星, _selectCardInfo.CardId);
		
		UpdateRightBtnDisplay();

		if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardInfo.CardId))
		{
			RoleZhanLi.text = "战力: --";
		}
		else
		{
			// The card's three stat components plus its fashion bonuses are added together, cut to
			// int, and turned into one fighting-power number.
			Vector3 cardValue = ProxyUser.Instance.CalculateSingleCardValue(_selectCardData);
			cardValue += ProxyUser.Instance.CalculateThisCardFashionValue(_selectCardInfo.CardId);
			RoleZhanLi.text = "战力: " + Common.CalculateFightingCapacity((int)cardValue.x, (int)cardValue.y, (int)cardValue.z);
		}

		UpdateHeroDisplay();
	}

	/// <summary>
	/// Does the same steps for the weapon and then the skin: it takes the equipped fashion id,
	/// falls back to the character's default when that id is 0, applies it to the hero if config
	/// data exists, and always writes the id to the test setting.
	/// </summary>
	public void OnResetFashion()
	{
		if (_selectCardInfo == null)
		{
			return;
		}

		ItemType itemType = ItemType.Weapon;
		int fashionId = ProxyUser.Instance.GetCurrectFashionId(_selectCardInfo.CardId, itemType);
		if (fashionId == 0)
		{
			fashionId = FashionUtil.GetDefaultFashionId(_selectCardInfo.CardId, itemType);
		}
		FashionData fashionData = DataManager.GetFashionDataByFashionId(itemType, fashionId);
		if (fashionData != null)
		{
			Hero.ChangeFashion(fashionData, itemType);
		}
		ConfigManager.Instance.TestWeaponId = fashionId;

		itemType = ItemType.Skin;
		fashionId = ProxyUser.Instance.GetCurrectFashionId(_selectCardInfo.CardId, itemType);
		if (fashionId == 0)
		{
			fashionId = FashionUtil.GetDefaultFashionId(_selectCardInfo.CardId, itemType);
		}
		fashionData = DataManager.GetFashionDataByFashionId(itemType, fashionId);
		if (fashionData != null)
		{
			Hero.ChangeFashion(fashionData, itemType);
		}
		ConfigManager.Instance.TestSkinId = fashionId;

	}

	public void UpdateHeroDisplay()
	{
		// Integer division of label height by font size gives the number of text lines in the
		// name. Example: height 96 at font size 24 is 4 lines, offset 0. Each line fewer lifts the
		// stars 26 units, up to 78 for one line. Any other ratio leaves the position unchanged.
		if (Hero.cardname.height / Hero.cardname.fontSize == 4)
		{
			StarsRoot.localPosition = new Vector3(0, 0, 0);
		}
		if (Hero.cardname.height / Hero.cardname.fontSize == 3)
		{
			StarsRoot.localPosition = new Vector3(0, 26, 0);
		}
		if (Hero.cardname.height / Hero.cardname.fontSize == 2)
		{
			StarsRoot.localPosition = new Vector3(0, 52, 0);
		}
		if (Hero.cardname.height / Hero.cardname.fontSize == 1)
		{
			StarsRoot.localPosition = new Vector3(0, 78, 0);
		}

		CardData cardData = DataManager.CardData.GetObject((int)_selectCardInfo.CardId);
		BigCardLevel.sprite2D = Common.LoadCardLevelSprite((CARD_LEVEL)cardData.Level, true);
		BigCardLevel.MakePixelPerfect();
	
		// Only the first _showStarLevel entries of Stars are switched on, and the rest are
		// switched off.
		for (int i = 0; i < Stars.Count; i++)
		{
			if (i < _showStarLevel && _selectCardInfo != null)
			{
				Stars[i].SetActive(true);
			}
			else
			{
				Stars[i].SetActive(false);
			}
		}
		
		// The card thumbnail is created once from the prefab and parented under CardPos. Later
		// calls only re-initialise it.
		if (DisplayCard == null)
		{
			DisplayCard = ((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Card"))).GetComponent<Card>();
			DisplayCard.transform.parent = CardPos.transform;
			DisplayCard.transform.localPosition = Vector3.zero;
			DisplayCard.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);
		}
		DisplayCard.Init(DataManager.CharacterData.GetObject(_selectCardInfo.CardId), _selectCardInfo.CardStar, _selectCardInfo.WeaponId, _selectCardInfo.SkinId);
		DisplayCard.CardLevelSprite.gameObject.SetActive(false);
		DisplayCard.BoxCollider2d.enabled = false;

		// The thumbnail's own stars and level sprite are hidden because the panel draws these
		// itself with Stars and BigCardLevel.
		foreach (GameObject SimpleStars in DisplayCard.m_stars)
		{
			SimpleStars.SetActive(false);
		}
	}

	public void SetDetailDisplay(bool active)
	{
		// Passing true hides both the role detail and the right buttons. Passing false shows the
		// role detail but leaves the right buttons as they are, and SetRightBtns brings those
		// back.
		RoleDetailPanel.SetActive(!active);
		
		if (active)
		{
			RightBtnsPanel.SetActive(false);
		}
	}

	public void Invoke_UpgradeStar()
	{
		// CardFragMentNum is a ';'-separated list of fragment costs, one entry per star, so its
		// length is the maximum star.
		int[] suiPianNumByStar = Util.GetIntArrayFromString(_selectCardData.CardFragMentNum, ';');
		bool needXiangYa = false;
		if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_selectCardData.ID) && ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_selectCardData.ID] >= suiPianNumByStar.Length)
		{//满星
			needXiangYa = true;
		}
		if (CurSuiPian < NeedSuiPian)
		{//碎片不足
			needXiangYa = true;
		}
		else if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_selectCardData.ID) && ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_selectCardData.ID] > 0)
		{//满足基本条件
			needXiangYa = true;
		}

		// A direct upgrade request is sent only when none of the checks above set the flag. Every
		// other case opens the talent panel with the card's config.
		if (needXiangYa)
		{
			CardData tempCardData = DataManager.CardData.GetObject(_selectCardData.ID);
			XiaKeTianFuPanel.OpenPanel(tempCardData);
		}
		else
		{
			ProxyUser.Instance.ReqCardUpgradeStar((byte)_selectCardData.ID, false);
		}
	}

	public void Invoke_TuJian()
	{
		HudCardPreview hudCardPreview = HudManager.Instance.OpenHud(HudType.HudCardPreview) as HudCardPreview;
		hudCardPreview.StartDownLoad(DataManager.CharacterData.GetObject((byte)_selectCardData.ID).ModelName);
	}

	public void Invoke_Use()
	{
		GameRunningData.Instance.BattleToMainHud = _manager.HudType;

		ConfigManager.Instance.TestCharacterId = (byte)_selectCardData.ID;
		ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId((byte)_selectCardData.ID, ItemType.Weapon);
		ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId((byte)_selectCardData.ID, ItemType.Skin);
		// Sets up a single-player test battle with the selected character and its equipped weapon
		// and skin, clears the room state, and remembers which HUD to return to after the battle.
		ConfigManager.Instance.TestLevel = -2;
		ProxyRoom.Instance.RoomState = null;
		GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
		
		HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);
		ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1);
	}

	public void Invoke_ClickCard()
	{
		// Normally this shows a way to get fragments. When UnlockCardTest is set, it instead asks
		// the server to grant 10 of the item whose id equals the card ID.
		if (!ConfigManager.Instance.UnlockCardTest)
		{
            // 右下角是否弹起卡包产品
			if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_selectCardData.ID) || ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_selectCardData.ID] <= 0)
			{
				int giftId = Common.GetPopGiftId(_selectCardInfo.CardId);
				if (giftId != 0)
				{
					// Depends on enum order: any VIP level at or below SilverVip cannot be offered
					// gold-VIP or diamond-VIP bags, and GoldVip cannot be offered diamond-VIP
					// bags. In those cases the click does nothing.
					if (ProxyUser.Instance.RecLogin.UserInfo.VipType <= VipType.SilverVip)
					{
						if (DataManager.GiftBagData.GetObject(giftId).GiftBagType == GiftBagType.BuyGoldVIP||
							DataManager.GiftBagData.GetObject(giftId).GiftBagType == GiftBagType.BuyDiamondVIP)
						{
							return;
						}
					}
					if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.GoldVip &&
						DataManager.GiftBagData.GetObject(giftId).GiftBagType == GiftBagType.BuyDiamondVIP)
					{
						return;
					}
				}

				if (giftId != 0)
				{
					HudBuyGiftBag hudBuyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, false, null, false) as HudBuyGiftBag;
					// Returns only when the gift-bag HUD actually opened. Otherwise control falls
					// through to the item-path HUD.
					if (hudBuyGiftBag != null)
					{
						hudBuyGiftBag.SetData(giftId, false);
						return;
					}
				}
			}

			//打开通路界面
			Common.OpenItemPathHud(_selectCardInfo.CardId, _needSuiPian, _manager.HudType);
		}
		else
		{
			Dictionary<int, int> itemIdAndNum = new Dictionary<int, int>();
			Dictionary<int, int> rewardsIdAndNum = new Dictionary<int, int>();
			rewardsIdAndNum.Add(_selectCardData.ID, 10);
			ProxyUser.Instance.ReqExchangeItem(itemIdAndNum, rewardsIdAndNum, 1, false, null, null, true);
		}
	}

	public int NeedSuiPian
	{
		get
		{
			return _needSuiPian;
		}
	}

	public int CurSuiPian
	{
		get
		{
			return _curSuiPian;
		}
	}

	/// <summary>
	/// Example: CardFragMentNum "10;20;50" at star 1 needs 20 fragments. At star 3 or above the
	/// card is full, the need is 0, and the bar fills to 1. The fill is capped at 1 when the user
	/// holds more fragments than needed.
	/// </summary>
	public void UpdateBottomPanelDisplay()
	{
		_curSuiPian = Common.GetItemNumber(_selectCardInfo.CardId);
		int[] suiPianNumByStar = Util.GetIntArrayFromString(_selectCardData.CardFragMentNum, ';');
		_needSuiPian = 0;
		bool fullStar = false;
		if (_selectCardInfo.CardStar >= suiPianNumByStar.Length)
		{
			fullStar = true;
		}
		else
		{
			_needSuiPian = suiPianNumByStar[_selectCardInfo.CardStar];
		}
	
		CurMaxSuiPianLbl.text = _curSuiPian.ToString() + "/" + _needSuiPian.ToString();
		if (_needSuiPian == 0)
		{
			SuiPianProgressSprite.fillAmount = 1;
		}
		else
		{
			SuiPianProgressSprite.fillAmount = (float)_curSuiPian / (float)_needSuiPian ;
		}
		if (SuiPianProgressSprite.fillAmount > 1)
		{
			SuiPianProgressSprite.fillAmount = 1;
		}

		// A card at zero stars shows the recruit flag. Any higher star shows the upgrade flag.
		if (_selectCardInfo.CardStar < 1)
		{
			ZhaoMuFlag.SetActive(true);
			UpgradeStarFlag.SetActive(false);
		}
		else
		{
			ZhaoMuFlag.SetActive(false);
			UpgradeStarFlag.SetActive(true);
		}
	
		if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_selectCardData.ID))
		{
			// The bonus is the per-star rate times a star count times 100, shown in NGUI colour
			// markup. Example: rate 0.02 at star 2 shows +4%. An unowned card previews the bonus
			// for CardStar + 1.
			CurCollectAddPropertyLbl.text = ((CardPropertyChinesseType)_selectCardData.PerStarAddPropertyType).ToString() + "[1ffe63]+" + (_selectCardData.PerStarAddPropertyRate * (_selectCardInfo.CardStar + 1) * 100).ToString() + "%[-]";
			WenZiShuoMing.text = "招募加成";
			CollectAddPropertyArrow.SetActive(false);
			NextCollectAddPropertyLbl.gameObject.SetActive(false);
		}
		else if (!fullStar)
		{
			CurCollectAddPropertyLbl.text = ((CardPropertyChinesseType)_selectCardData.PerStarAddPropertyType).ToString() + "[1ffe63]+" + (_selectCardData.PerStarAddPropertyRate * _selectCardInfo.CardStar * 100).ToString() + "%[-]";
			WenZiShuoMing.text = "升星加成";
			CollectAddPropertyArrow.SetActive(true);
			NextCollectAddPropertyLbl.gameObject.SetActive(true);
			NextCollectAddPropertyLbl.text = "[1ffe63]+" + (_selectCardData.PerStarAddPropertyRate * (_selectCardInfo.CardStar + 1) * 100).ToString() + "%[-]";
		}
		else
		{
			CurCollectAddPropertyLbl.text = ((CardPropertyChinesseType)_selectCardData.PerStarAddPropertyType).ToString() + "[1ffe63]+" + (_selectCardData.PerStarAddPropertyRate * _selectCardInfo.CardStar * 100).ToString() + "%[-]";
			WenZiShuoMing.text = "满星加成";
			CollectAddPropertyArrow.SetActive(false);
			NextCollectAddPropertyLbl.gameObject.SetActive(false);
		}
	}

	public void PlayUpgradeStarFx()
	{
		UpgradeStarFx.gameObject.SetActive(true);
		UpgradeStarFx.Play("UpgradeStarFx");
		// Also plays the improvement effect on the manager's bottom panel, so _manager must be
		// set.
		_manager.XiaKeBottomPanel.PlayImprovementFx();
	}

	public void UpdateRightBtnDisplay()
	{
		GiftBtn.SetActive(NeedGiftBtn());
	}

	/// <summary>
	/// Returns false with no card selected or when the manager does not allow a gift pop-up for
	/// this card. Otherwise it first checks whether the server-controlled gift pack has lottery
	/// entries.
	/// </summary>
	public bool NeedGiftBtn()
	{
		if(_selectCardInfo == null)
		{
			return false;
		}

		if (!_manager.CanPopGiftBagPanel(_selectCardInfo.CardId))
		{
			return false;
		}

		bool haveLottery = false;
		List<LotteryData> datas = null;
		if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl && ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
		{
			datas = DataManager.GetLotteryData(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
			if (datas == null || datas.Count == 0)
			{
				haveLottery = false;
			}
			else
			{
				haveLottery = true;
			}
		}
		else
		{
			haveLottery = false;
		}

		if (haveLottery)
		{
			_useLottery = false;
			for (int i = 0; i < datas.Count; ++ i)
			{
				// The id of a lottery bag's first reward item is compared with the card ID, so the
				// lottery counts only when one of its bags rewards this card.
				GiftBagData gift = DataManager.GiftBagData.GetObject(datas[i].GiftBagId);
				List<Vector2> rewardItems = Common.GetRewardItemsByStr(gift.Reward);
				byte id = (byte)rewardItems[0].x;

				if (id == _selectCardInfo.CardId)
				{
					_useLottery = true;
					break;
				}
			}

			if (_useLottery)
			{
				return true;
			}
		}

		// Without a matching lottery, the button appears only when a pop-up gift bag is set up for
		// the card.
		if (!_useLottery)
		{
            // 右下角是否弹起卡包产品
			int giftId = Common.GetPopGiftId(_selectCardInfo.CardId);
			if (giftId != 0)
			{
				return true;
			}
			return false;
		}

		return false;
	}

	public void Invoke_GiftButton()
	{
		if (_selectCardInfo == null)
		{
			return;
		}

		// Relies on _useLottery as last set by NeedGiftBtn through UpdateRightBtnDisplay.
		if (_useLottery)
		{
			HudLottery hudLottery = HudManager.Instance.OpenHud(HudType.HudLottery, true) as HudLottery;
			List<LotteryData> lots = DataManager.GetLotteryData(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
			List<int> drawGifts = new List<int>();
			// Already-drawn gifts are looked up by the first lottery entry's LotteryId. A missing
			// or null list becomes empty.
			if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(lots[0].LotteryId))
			{
				drawGifts = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[lots[0].LotteryId];
				if (drawGifts == null)
				{
					drawGifts = new List<int>();
				}
			}
			hudLottery.SetData(lots, drawGifts);
		}
		else
		{
			int giftId = Common.GetPopGiftId(_selectCardInfo.CardId);
			// A gold-VIP bag shown to a user with no VIP only gets a tip message, and the purchase
			// HUD is not opened.
			if (giftId != 0 && DataManager.GiftBagData.GetObject(giftId).GiftBagType == GiftBagType.BuyGoldVIP && ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
			{
				HudTips.Instance.PlayTip("请先购买白银VIP");
				return;
			}

			HudBuyGiftBag hudBuyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
			if (hudBuyGiftBag != null)
			{
				hudBuyGiftBag.SetData(giftId, false);
			}
		}
	}
	
	public void Invoke_TianFu()
	{
		// Star defaults to 1 for an unowned card. PassiveSkill is a '|'-separated list indexed by
		// star - 1. Example: owned at star 2 with CardStarShowAdd 1 gives star 3, the third id.
		int star = 1;
		if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_selectCardData.ID))
		{
			star = ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_selectCardData.ID]+_selectCardData.CardStarShowAdd;
		}

		int[] tempIds = Util.GetIntArrayFromString(_selectCardData.PassiveSkill, '|');
	
		PassiveSkillData passiveSkillData = DataManager.PassiveSkillData.GetObject(tempIds[star - 1]);
		_manager.TianFuTipsPanel.OpenPanel(_selectCardInfo, passiveSkillData, star, false);
	}

	public void Invoke_JueXing()
	{
		// The awakening tip uses the maximum star, which is the number of fragment-cost entries
		// plus CardStarShowAdd.
		int star = Util.GetIntArrayFromString(_selectCardData.CardFragMentNum, ';').Length + _selectCardData.CardStarShowAdd;
		PassiveSkillData passiveSkillData = DataManager.PassiveSkillData.GetObject(_selectCardData.MaxStarPassiveSkill);
		_manager.TianFuTipsPanel.OpenPanel(_selectCardInfo, passiveSkillData, star, true);
	}

	public void SetRightBtns(bool active)
	{
		if (active)
		{
			RightBtnsPanel.SetActive(true);
		}
	}

	public void OnServerControl()
	{
		// The picture-gallery button is shown only while the server's CG switch is Open. This also
		// runs on each REC_SERVER_CONTROL_SUCCESS broadcast.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CG == (int)ControlState.Open)
		{
			TuJianBtn.gameObject.SetActive(true);
		}
		else
		{
			TuJianBtn.gameObject.SetActive(false);
		}
	}

	public void Invoke_ChangeMemberL()
	{
		// Asks the left panel for the neighbouring card (true for one direction, false for the
		// other) and runs that card's click handler. Nothing happens when there is no neighbour.
		var card = _manager.XiaKeLeftPanel.NextCard(true);
		if (card != null)
		{
			card.Invoke_Click();
		}
	}

	public void Invoke_ChangeMemberR()
	{
		var card = _manager.XiaKeLeftPanel.NextCard(false);
		if (card != null)
		{
			card.Invoke_Click();
		}
	}
}
