/*
 * Runs the hero card screen. It builds a CardInfo for every card in the card table, orders them
 * with owned cards first, and routes selection, star-up, fashion and skill events to its child
 * panels. Init1 prepares the children, and Init rebuilds the data, initialises the panels, selects
 * a starting card and applies any pending guide step. Events arrive as broadcast messages
 * registered in AddListener and removed in ReleaseListener. Selecting an unowned card may arm a
 * gift bag popup. AutoPopGiftBagLogic, called every frame, shows it once more than a second has
 * passed.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HudXiaKe : HudBase {

	/// <summary>
	/// 左边板块
	/// </summary>
	public XiaKeLeftPanel XiaKeLeftPanel;
	/// <summary>
	/// 右边板块
	/// </summary>
	public XiaKeRightPanel XiaKeRightPanel;
	/// <summary>
	/// 下边板块
	/// </summary>
	public XiaKeBottomPanel XiaKeBottomPanel;
	/// <summary>
	/// 人物详细界面
	/// </summary>
	public XiaKeRoleDetailPanel XiaKeRoleDetailPanel;
	/// <summary>
	/// 引导界面
	/// </summary>
	public XiaKeGuidePanel XiaKeGuidePanel;
	/// <summary>
	/// 时装界面
	/// </summary>
	public XiaKeFashionPanel XiaKeFashionPanel;
	/// <summary>
	/// 天赋描述界面
	/// </summary>
	public TianFuTipsPanel TianFuTipsPanel;
	/// <summary>
	/// 技能描述界面
	/// </summary>
	public SkillTipsPanel SkillTipsPanel;

	/// <summary>
	/// 升星成功面板
	/// </summary>
	public XiakeUpStarSuccessPanel XiakeUpStarSuccessPanel;



	/// <summary>
	/// Set only by OnSelectCardItem and SelectCardItem, and null until one of them runs.
	/// </summary>
	public CardInfo SelectCardInfo
	{
		get {return this._selectCardInfo;}
	}

	private CardInfo _selectCardInfo;


	/// <summary>
	/// 所有卡牌数据
	/// </summary>
	public Dictionary<byte, CardInfo> AllCardInfos = new Dictionary<byte, CardInfo>();
	public Dictionary<byte, CardInfo> DontHaveCardInfos;
	public Dictionary<byte, CardInfo> HaveCardInfos;

	/// <summary>
	/// 打开详细界面的动画
	/// </summary>
	public List<PanelEffect> OpenDetailPanelEffect;

	/// <summary>
	/// 初始化选中卡牌Id
	/// </summary>
	private byte _initSelectCardId = 0;

	/// <summary>
	/// Card table Level for each card id. SetData fills it, and SortData uses it only as the sort
	/// key.
	/// </summary>
	private Dictionary<byte, CARD_LEVEL> _allCardInfoLevel;

	/// <summary>
	/// Cards whose gift bag has already popped. It is only ever added to, so each card pops at most
	/// once while this object lives.
	/// </summary>
	private List<byte> _hasPopCardIds = new List<byte> ();



	public override void Init1()
	{
		base.Init1 ();
		this.XiaKeFashionPanel.Init1 ();
		this.XiaKeRightPanel.Init1 (this);
		XiaKeGuidePanel.Init1 ();
		this.TianFuTipsPanel.ClosePanel ();
		this.SkillTipsPanel.ClosePanel ();
		this.XiakeUpStarSuccessPanel.ClosePanel ();
		// Cleared here, so an id from SelectFirstCardItem takes effect only if it is set after
		// Init1 and before Init.
		this._initSelectCardId = 0;
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		base.Init ();

		/// 关闭等1级时装界面
		HudManager.Instance.CloseHud (HudType.HudGetCardItem);
		/// 设置数据
		this.SetData ();
		this.XiaKeLeftPanel.Init (this);
		this.XiaKeRightPanel.Init ();
		this.XiaKeBottomPanel.Init (this);
		this.XiaKeRoleDetailPanel.Init (this);
		this.XiaKeGuidePanel.Init (this);
		this.XiaKeFashionPanel.Init (this);
		this.XiaKeFashionPanel.gameObject.SetActive (false);
		// Relies on the dictionary enumerating in the order SortData inserted. With no requested
		// id, the first entry is selected, which is the lowest-level owned card if any is owned.
		// If the requested id is absent, nothing is selected.
		foreach(var iter in this.AllCardInfos)
		{
			if (this._initSelectCardId == 0)
			{
				this.OnSelectCardItem(iter.Value);
				break;
			}
			else
			{
				if (iter.Key == this._initSelectCardId)
				{
					this.OnSelectCardItem(iter.Value);
					break;
				}
			}
		}
		// One-shot: the requested id applies only to this Init.
		this._initSelectCardId = 0;


		/// 新手引导需求
		if (this.XiaKeGuidePanel.InitClickPanelIndex == 0)
		{
			this.XiaKeRightPanel.RightBtnsPanel.SetActive (true);
			this.XiaKeGuidePanel.Invoke_XiaKe ();
		}
		else if (this.XiaKeGuidePanel.InitClickPanelIndex == 1)
		{
			this.XiaKeRightPanel.RightBtnsPanel.SetActive (false);
			this.XiaKeGuidePanel.Invoke_OpenDetail ();
		}
		else if (this.XiaKeGuidePanel.InitClickPanelIndex == 2)
		{
			this.XiaKeRightPanel.RightBtnsPanel.SetActive (false);
			this.XiaKeGuidePanel.Invoke_Weapon ();
		}
		else if (this.XiaKeGuidePanel.InitClickPanelIndex == 3)
		{
			this.XiaKeRightPanel.RightBtnsPanel.SetActive (false);
			this.XiaKeGuidePanel.Invoke_Clothe ();
		}
		this.XiaKeGuidePanel.InitClickPanelIndex = 0;

	}


	/// <summary>
	/// Sets the data.
	/// </summary>
	public void SetData()
	{
		// Rebuilt on every call, and each AllCardInfos entry is replaced with a fresh CardInfo, so
		// objects taken from it earlier are no longer the stored ones.
		this._allCardInfoLevel = new Dictionary<byte, CARD_LEVEL> ();
		foreach(var iter in DataManager.CardData.Objects)
		{
			CardInfo info = new CardInfo ();
			info.CardId = (byte)iter.ID;
			if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey ((byte)iter.ID))
			{
				info.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards [(byte)iter.ID];
			}
			else
			{
				// CardStar 0 marks an unowned card, which is how SortData splits the list.
				info.CardStar = 0;
			}

			// The weapon and skin fashion ids currently equipped on this card.
			info.WeaponId = ProxyUser.Instance.GetCurrectFashionId((byte)iter.ID,ItemType.Weapon);
			info.SkinId = ProxyUser.Instance.GetCurrectFashionId((byte)iter.ID, ItemType.Skin);

			if (this.AllCardInfos.ContainsKey((byte)iter.ID))
			{
				this.AllCardInfos[(byte)iter.ID] = info;
			}
			else
			{
				this.AllCardInfos.Add((byte)iter.ID, info);
			}

			this._allCardInfoLevel [info.CardId] = (CARD_LEVEL)iter.Level;
		}
		this.SortData ();
	}


	/// <summary>
	/// 原始侠客数据是以Id排序的，现以当前是否获得排序
	/// </summary>
	private void SortData(){

		// Splits the cards into owned and unowned by CardStar and orders each group by ascending
		// Level. Each position i is swapped with any later card of lower level, so levels 3,1,2
		// become 1,2,3. The order among equal levels is not kept.
		List<CardInfo> listCardInfo = new List<CardInfo>();
		foreach(KeyValuePair<byte , CardInfo> kvp in AllCardInfos){
			listCardInfo.Add (kvp.Value);
		}

		List<CardInfo> notObtained = new List<CardInfo>();
		List<CardInfo> obtained = new List<CardInfo>();

		for (int i = 0; i < listCardInfo.Count; i++) {
			if (listCardInfo[i].CardStar == 0) {
				notObtained.Add (listCardInfo[i]);
			} else {
				obtained.Add (listCardInfo[i]);
			}
		}

		for (int i = 0; i < notObtained.Count; i++) {
			for (int j = i; j < notObtained.Count; j++) {
				CardInfo temp = null;
				if ((int)this._allCardInfoLevel[notObtained[i].CardId] > (int)this._allCardInfoLevel[notObtained[j].CardId]) {
					temp = notObtained [j];
					notObtained [j] = notObtained [i];
					notObtained [i] = temp;
				}
			}
		}

		for (int i = 0; i < obtained.Count; i++) {
			for (int j = i; j < obtained.Count; j++) {
				CardInfo temp = null;
				if ((int)this._allCardInfoLevel[obtained[i].CardId] > (int)this._allCardInfoLevel[obtained[j].CardId]) {
					temp = obtained [j];
					obtained [j] = obtained [i];
					obtained [i] = temp;
				}
			}
		}

		listCardInfo.Clear ();
		listCardInfo.AddRange (obtained);
		listCardInfo.AddRange (notObtained);

		// Clearing and re-adding makes the dictionary enumerate owned cards first, in the sorted
		// order.
		AllCardInfos.Clear ();

		for (int i = 0; i < listCardInfo.Count; i++) {
			AllCardInfos.Add (listCardInfo[i].CardId, listCardInfo[i]);
		}
	}

	/// <summary>
	/// Adds the listener.
	/// </summary>
	public override void AddListener()
	{
		base.AddListener ();
		// Each handler added here is removed in ReleaseListener with the same message and
		// delegate, so the two lists must be changed together.
		Broadcast.BroadcastMsg.Instance.AddListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), this.OnSelectCardItem);
		Broadcast.BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.UPDDATE_CARD_STAR.ToString(), this.OnUpdateCardStar);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.XIAKE_SELECT_SKILL.ToString(), this.ShowSkillTipPanel);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(), this.UpdateMaterials);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GAIN_FASHION.ToString(), this.OnGainFashion);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.EQUIP_FASHION.ToString(), this.OnEquipFashion);

		this.XiaKeRightPanel.AddListener ();
	}

	/// <summary>
	/// Releases the listener.
	/// </summary>
	public override void ReleaseListener()
	{
		base.ReleaseListener ();
		Broadcast.BroadcastMsg.Instance.ReleaseListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), this.OnSelectCardItem);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.UPDDATE_CARD_STAR.ToString(), this.OnUpdateCardStar);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.XIAKE_SELECT_SKILL.ToString(), this.ShowSkillTipPanel);
		Broadcast.BroadcastMsg.Instance.ReleaseListener (MSG_HUD.REFRESH_MATERIALS.ToString(), this.UpdateMaterials);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GAIN_FASHION.ToString(), this.OnGainFashion);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.EQUIP_FASHION.ToString(), this.OnEquipFashion);

		this.XiaKeRightPanel.ReleaseListener ();
	}


	/// <summary>
	/// 当选择某个卡牌
	/// </summary>
	/// <param name="cardInfo">Card info.</param>
	public void OnSelectCardItem(CardInfo cardInfo)
	{
		// Writes the passed object back into AllCardInfos under its id, so later lookups return
		// the same instance.
		this._selectCardInfo = cardInfo;
		foreach (KeyValuePair<byte , CardInfo> kvp in AllCardInfos) {
			if (kvp.Value.CardId == this._selectCardInfo.CardId) {
				AllCardInfos[kvp.Key]=this._selectCardInfo;
				break;
			}
		}
		this.XiaKeLeftPanel.OnSelectCardItem (cardInfo);
		this.XiaKeRightPanel.SetData (cardInfo);

		this.AutoPopGiftBag(cardInfo.CardId);
		this.PlayCardSpeeking (cardInfo.CardId);

		// The fashion panel reads the right panel's SelectCardData after that panel's SetData has
		// run above.
		this.XiaKeFashionPanel.OnSelectCardItem (this.XiaKeRightPanel.SelectCardData);

		this.XiaKeRoleDetailPanel.SetData (cardInfo);

		this.XiaKeRightPanel.CharGFXPanel.SetData (cardInfo);
	}

	/// <summary>
	/// A lighter selection by id through the left panel's card map. It refreshes only the left and
	/// right panels, with no gift bag, voice, fashion, detail or stats refresh, and unknown ids do
	/// nothing.
	/// </summary>
	public void SelectCardItem(byte cardId)
	{
		if (this.XiaKeLeftPanel.AllHeroCards != null && this.XiaKeLeftPanel.AllHeroCards.ContainsKey(cardId))
		{
			this._selectCardInfo = this.XiaKeLeftPanel.AllHeroCards[cardId].CardInfo;
			this.XiaKeLeftPanel.OnSelectCardItem (this._selectCardInfo);
			this.XiaKeRightPanel.SetData (this._selectCardInfo);
		}
	}

	/// <summary>
	/// Selects the first card item.
	/// </summary>
	/// <param name="cardId">Card identifier.</param>
	public void SelectFirstCardItem(byte cardId)
	{
		// Only records the id; the selection happens at the next Init.
		this._initSelectCardId = cardId;
	}


	public void OnUpdateCardStar(bool isNew = false)
	{
		// Returns early when the selected card isn't owned, so nothing below runs for unowned
		// cards.
		if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(this._selectCardInfo.CardId))
		{
			return;
		}

		if (this._selectCardInfo != null) {
			this._selectCardInfo.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards [this._selectCardInfo.CardId];
		}


		// SetData rebuilds AllCardInfos, but _selectCardInfo stays the earlier object whose
		// CardStar was updated just above.
		this.SetData ();
		this.XiaKeLeftPanel.UpdateUI (true);

        this.XiaKeRightPanel.SetData(this._selectCardInfo);
		this.XiaKeRightPanel.XiaKeTianFuPanel.Refresh (this.XiaKeRightPanel.XiaKeTianFuPanel.CardData);

		// With isNew true, the success panel is skipped, but the effect, sound and refreshes below
		// still run.
		if (isNew == false)
		{
			this.XiakeUpStarSuccessPanel.OpenPanel (this.XiaKeRightPanel.XiaKeTianFuPanel.CardData);
		}


		this.XiaKeRightPanel.PlayUpgradeStarFx ();


        AudioManager.PlaySound(AudioManager.YiJianStepPath, 0.1f, 1f);

        this.XiaKeBottomPanel.UpdateUI();
        this.XiaKeFashionPanel.OnUpgradeStar();
    }


	/// <summary>
	/// Ons the center item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void OnCenterItem(FashionItem item, ItemType itemtype)
	{
		this.XiaKeRightPanel.ChangeFashion (item.Data, itemtype);
	}


	/// <summary>
	/// Invokes the close.
	/// </summary>
	public override void Invoke_Close()
	{
		this.XiaKeRightPanel.RightBtnsPanel.SetActive (false);

		// When the screen was reached from the fashion shop, closing reopens the shop with the
		// same item type and returns without closing this HUD. The static type is reset whether or
		// not the shop opened.
		if (HudFashionShop.FashionShopToXiaKeItemType != ItemType.None)
		{
			HudFashionShop hud = HudManager.Instance.OpenHud(HudType.HudFashionShop) as HudFashionShop;
			if (hud != null)
			{
				hud.SetData(HudFashionShop.FashionShopToXiaKeItemType);
				HudFashionShop.FashionShopToXiaKeItemType = ItemType.None;
				return;
			}
			else
			{
				HudFashionShop.FashionShopToXiaKeItemType = ItemType.None;
			}
		}



		// While the detail view is open, closing only backs out to the main view through the guide
		// panel.
		if (this._openDetail)
		{
			if (this.XiaKeFashionPanel.gameObject.activeSelf)
			{
				this.XiaKeFashionPanel.gameObject.SetActive(false);	
			}
			this.XiaKeGuidePanel.Invoke_XiaKe();
		}
		else
		{
			base.Invoke_Close();
		}

	}

	/// <summary>
	/// 详细界面是否打开
	/// </summary>
	private bool _openDetail;
	public bool OpenDetail
	{
		get{return this._openDetail;}
	}

	/// <summary>
	/// 设置详细界面，打开或关闭
	/// </summary>
	/// <param name="active"></param>
	public void SetDetailDisplay(bool active)
	{
		this._openDetail = active;
		
		this.XiaKeRightPanel.SetDetailDisplay (this._openDetail);

		for(int i = 0; i < this.OpenDetailPanelEffect.Count; i++)
		{
			// Effects are driven with the inverse of active, and each one is handed
			// DetailDisplayCallback.
			this.OpenDetailPanelEffect[i].Do(0, !this._openDetail, this.DetailDisplayCallback);
		}

		this.XiaKeBottomPanel.gameObject.SetActive (!this._openDetail);
	}

	private void DetailDisplayCallback()
	{
		// The right buttons are shown again only after closing the detail view, not after opening
		// it.
		if (!this._openDetail)
		{
			this.XiaKeRightPanel.SetRightBtns(true);
		}
	}

	/// <summary>
	/// 显示技能描述面板
	/// </summary>
	/// <param name="id"></param>
	public void ShowSkillTipPanel(int id)
	{
		this.XiaKeRoleDetailPanel.ShowSelectEffect (id);
		this.SkillTipsPanel.OpenPanel (id);
	}

	/// <summary>
	/// 升星成功后刷新材料按钮的显示
	/// </summary>
	public void UpdateMaterials() {
		this.XiaKeRightPanel.UpdateBottomPanelDisplay ();
		this.XiaKeRightPanel.UpdateRightBtnDisplay ();
		this.XiaKeRightPanel.XiaKeTianFuPanel.Refresh(this.XiaKeRightPanel.XiaKeTianFuPanel.CardData);
	}

	/// <summary>
	/// 获得时装消息处理
	/// </summary>
	/// <param name="fashionId"></param>
	private void OnGainFashion(int fashionId) {
		// The stats panel is refreshed because CharGFXPanel adds the fashion bonus to its totals.
		this.XiaKeFashionPanel.OnGainFashion (fashionId);
		this.XiaKeRightPanel.CharGFXPanel.SetData (this._selectCardInfo);
	}

	/// <summary>
	/// 装备时装消息处理
	/// </summary>
	/// <param name="fashionId"></param>
	private void OnEquipFashion(int fashionId) {
		this.XiaKeFashionPanel.OnEquipFashion (fashionId);
	}



	private int _popGiftId;
	private bool _startPopGiftBag = false;
	private float _startPopGiftBagTiming;
	private byte _popGiftBagCardId;

	/// <summary>
	/// 初始化自动礼包弹窗相关
	/// </summary>
	public void InitAutoPopGiftBag()
	{
		this._popGiftId = 0;
		this._startPopGiftBag = false;
		this._startPopGiftBagTiming = 0f;
	}

	/// <summary>
	/// 自动弹出礼包
	/// </summary>
	/// <param name="cardId"></param>
	public void AutoPopGiftBag(byte cardId)
	{
		// Any popup still pending from a previous selection is cancelled first.
		this.InitAutoPopGiftBag ();

		if (this._hasPopCardIds.Contains(cardId))
		{
			return;
		}

		if (!this.CanPopGiftBagPanel(cardId))
		{
			return;
		}

		// A result of 0 means no gift bag is configured for this card, so nothing is armed.
		int popGiftId = Common.GetPopGiftId (cardId);

		if (ProxyUser.Instance.RecLogin != null && ProxyUser.Instance.RecLogin.UserInfo != null && popGiftId != 0)
		{
			GiftBagData data = DataManager.GiftBagData.GetObject (popGiftId);

			GiftBagType giftBagType = data.GiftBagType;

			// Non-VIP users never get a gift bag of type BuyGoldVIP.
			if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip && giftBagType == GiftBagType.BuyGoldVIP)
			{
				return;
			}
		}

		if (popGiftId != 0)
		{
			this._popGiftId = popGiftId;
			this._popGiftBagCardId = cardId;
			this._startPopGiftBag = true;
		}
	}

	/// <summary>
	/// 延时弹出礼包
	/// </summary>
	public void AutoPopGiftBagLogic()
	{
		if (this._startPopGiftBag)
		{
			// Accumulates frame time, so this must run every frame. The popup fires on the first
			// frame after more than 1 second has accumulated.
			this._startPopGiftBagTiming = this._startPopGiftBagTiming + Time.deltaTime;
			if (this._startPopGiftBagTiming > 1f)
			{

				HudBuyGiftBag  hud = HudManager.Instance.GetHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
				if (hud == null) 
				{
					hud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, false, null, false) as HudBuyGiftBag;
				}

				if (hud != null)
				{
					hud.SetData (this._popGiftId, false, true);
					// The card is recorded only when a HUD was obtained, so a failed open lets a
					// later selection try again.
					this._hasPopCardIds.Add(this._popGiftBagCardId);
				}
				// Reset runs in both cases, so each armed popup is attempted only once.
				this.InitAutoPopGiftBag();
			}
		}
	}

	/// <summary>
	/// 能否弹出礼包
	/// </summary>
	/// <param name="cardId"></param>
	/// <returns></returns>
	public bool CanPopGiftBagPanel(byte cardId)
	{
		// Only unowned cards qualify, meaning no entry or 0 stars. They must also hold fewer bag
		// items under the card's id than the first ';'-separated CardFragMentNum value. For
		// example, needing 30 and holding 12 returns true, while holding 30 returns false.
		if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardId) && ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId] > 0)
		{
			return false;
		}

		int[] fragmentNum = Util.GetIntArrayFromString(DataManager.CardData.GetObject((int)cardId).CardFragMentNum, ';');

		if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)cardId) && ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)cardId] >= fragmentNum[0])
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 播放语音
	/// </summary>
	/// <param name="cardId"></param>
	public void PlayCardSpeeking(byte cardId)
	{
		XiaKeLeftPanel.PlayCardSpeeking(cardId);
	}

	/// <summary>
	/// Gos to.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public override void GoTo(string param)
	{
		base.GoTo (param);
	}
}
