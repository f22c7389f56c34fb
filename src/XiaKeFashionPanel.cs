/*
 * Shows one character's skins or weapons as a centered horizontal strip and drives the
 * buy/equip/try buttons for the centered entry. SetData filters the fashion table by character id
 * and fills a pool of five FashionItem objects, created on the first non-empty call. It then flags
 * the next Update to center the requested, equipped or default item. UICenterOnChild callbacks set
 * _curFashionItem, which the button, GFX and click handlers read. The On* event handlers act only
 * while the object is active.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class XiaKeFashionPanel : MonoBehaviour
{
	public GFXPanel GFXPanel;

	public UILabel Title;

	public Transform DoTweenTrans;

	public UIScrollView ScrollView;

	public Transform ItemRoot;

	public GameObject NoHasCharTips;

	public UICenterOnChild UICenter;

	public UILabel LeftBtnLbl;

	public GameObject BtnRoot;

	public GameObject LeftBtn;

	public GameObject RightBtn;

	public GameObject SomethingFlag;

	public GameObject NothingFlag;

	/// <summary>
	/// The active prefix of the pool, one entry per fashion shown, in table order.
	/// </summary>
	private List<FashionItem> _fashionItems = new List<FashionItem>();

	/// <summary>
	/// Pool of five instances created once; entries beyond the data count are kept but hidden.
	/// </summary>
	private List<FashionItem> _allFashionItems = new List<FashionItem>();

	private CardData _cardData;

	private ItemType _itemType;

	private List<FashionData> _fashionDatas = new List<FashionData>();

	/// <summary>
	/// Snapshot of the event flag taken at each SetData, used by UpdateBtnDisplay.
	/// </summary>
	private bool _xianShiHuoDongOpen;

	private FashionItem _curFashionItem;

	/// <summary>
	/// Copied from _curFashionItem only when centering finishes. Both are cleared in OnDisable.
	/// </summary>
	private FashionItem _curFinishFashionItem;

	private HudXiaKe _manager;

	private bool _init;

	private FashionEquipType _fashionEquipType;

	/// <summary>
	/// One-shot flag set by SetData and consumed by the next Update.
	/// </summary>
	private bool _selectEquiped;

	/// <summary>
	/// Fashion id to center on once; 0 means none, and SelectInitEquip resets it after use.
	/// </summary>
	private int _initSelectFashionId;

	/// <summary>
	/// Type passed to OpenPanel. Center callbacks are ignored unless it matches _itemType from
	/// SetData.
	/// </summary>
	private ItemType _openPanelItemType;

	public ItemType ItemType
	{
		get
		{
			return _itemType;
		}
	}

	public FashionItem CurFashionItem
	{
		get
		{
			return _curFashionItem;
		}
	}

	public FashionItem CurFinishFashionItem
	{
		get
		{
			return _curFinishFashionItem;
		}
	}

	public int InitSelectFashionId
	{
		get
		{
			return _initSelectFashionId;
		}
	}

	public void Init1()
	{
		_initSelectFashionId = 0;
	}

	public void Init(HudXiaKe manager)
	{
		_manager = manager;
		// Both callbacks come from the strip's centering component; they feed the current-item
		// fields.
		UICenter.onCenter = OnCenterCallback;
		UICenter.onFinished = OnCenterCompleteCallback;
		GFXPanel.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		// Clearing these means the first centering after reopening is not skipped by the same-item
		// check in OnCenterCallback.
		_curFashionItem = null;
		_curFinishFashionItem = null;
	}

	public void SetData(CardData cardData, ItemType itemType)
	{
		_cardData = cardData;
		_itemType = itemType;
		_xianShiHuoDongOpen = FashionUtil.XianShiHuoDongOpen;
		_fashionDatas.Clear();
		List<FashionData> fashionDatas = DataManager.GetFashionDatas(_itemType);
		// Only entries whose CharacterId equals the card's ID are kept.
		for (int i = 0; i < fashionDatas.Count; i++)
		{
			if (fashionDatas[i].CharacterId == _cardData.ID)
			{
				_fashionDatas.Add(fashionDatas[i]);
			}
		}
		// With no entries, only the empty flag and title update; the pool and buttons are left as
		// they were.
		if (_fashionDatas.Count == 0)
		{
			SomethingFlag.SetActive(false);
			NothingFlag.SetActive(true);
			UpdateTitleDisplay();
			return;
		}
		SomethingFlag.SetActive(true);
		NothingFlag.SetActive(false);
		if (!_init)
		{
			_allFashionItems.Clear();
			// The pool size caps the strip at five entries; the loop below never reads data past
			// index four.
			for (int j = 0; j < 5; j++)
			{
				FashionItem component = (Object.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/FashionItem") as GameObject) as GameObject).GetComponent<FashionItem>();
				component.transform.parent = ItemRoot;
				component.transform.localScale = Vector3.one;
				component.gameObject.SetActive(false);
				_allFashionItems.Add(component);
			}
			_init = true;
		}
		_fashionItems.Clear();
		_curFashionItem = null;
		for (int k = 0; k < _allFashionItems.Count; k++)
		{
			if (k < _fashionDatas.Count)
			{
				_allFashionItems[k].transform.parent = ItemRoot;
				_allFashionItems[k].transform.localScale = Vector3.one;
				_allFashionItems[k].Init(_manager, _fashionDatas[k], 1.4f, ScrollView);
				// Items sit 128 units apart, so index k is at x = k*128; the third item is at 256.
				_allFashionItems[k].transform.localPosition = new Vector3(k * 128, 0f, 0f);
				_allFashionItems[k].gameObject.SetActive(true);
				_fashionItems.Add(_allFashionItems[k]);
			}
			else
			{
				_allFashionItems[k].gameObject.SetActive(false);
			}
		}
		// Centering runs in the next Update, not here.
		_selectEquiped = true;
		UpdateUI();
	}

	/// <summary>
	/// The target is the pending requested id if set, otherwise the equipped id, otherwise the
	/// default id. It falls back to the first item when no id matches or the id is 0.
	/// </summary>
	private void SelectInitEquip()
	{
		int id = 0;
		if (_initSelectFashionId == 0)
		{
			id = ProxyUser.Instance.GetCurrectFashionId((byte)_cardData.ID, _itemType);
			if (id == 0)
			{
				id = FashionUtil.GetDefaultFashionId((byte)_cardData.ID, _itemType);
			}
		}
		else
		{
			id = _initSelectFashionId;
			_initSelectFashionId = 0;
		}
		// SetData reaches this only on the non-empty path, so index 0 exists.
		FashionItem fashionItem = _fashionItems[0];
		if (id != 0)
		{
			for (int i = 0; i < _fashionItems.Count; i++)
			{
				if (_fashionItems[i].Data.Id == id)
				{
					fashionItem = _fashionItems[i];
					break;
				}
			}
		}
		CenterOnItem(fashionItem);
	}

	private void CenterOnItem(FashionItem item)
	{
		if (item != null)
		{
			UICenter.CenterOn(item.transform);
		}
	}

	private void Update()
	{
		if (_selectEquiped)
		{
			SelectInitEquip();
			_selectEquiped = false;
		}
	}

	private void UpdateUI()
	{
		UpdateTitleDisplay();
		for (int i = 0; i < _fashionItems.Count; i++)
		{
			// Each item is re-set with its own data to refresh its owned/equipped display.
			_fashionItems[i].SetData(_fashionItems[i].Data);
		}
		UpdateBtnDisplay();
		UpdateGFXPanelDisplay();
		UpdateHasCharTips();
	}

	public void UpdateTitleDisplay()
	{
		Title.text = FashionUtil.GetFashionName(_itemType);
	}

	public void UpdateBtnDisplay()
	{
		// Nothing changes until a center callback has chosen an item.
		if (_curFashionItem == null)
		{
			return;
		}
		_fashionEquipType = FashionUtil.GetFashionEquipType(_curFashionItem.Data, _itemType);
		if (_fashionEquipType == FashionEquipType.CanGet)
		{
			// A buyable item is hidden from buying when it is limited-time and the event is
			// closed, or when GetBySkin is 1. The right button then moves to the center.
			if ((_curFashionItem.Data.FixedTimeGet == 1 && !_xianShiHuoDongOpen) || _curFashionItem.Data.GetBySkin == 1)
			{
				LeftBtn.SetActive(false);
				RightBtn.transform.localPosition = new Vector3(0f, 0f, 0f);
				return;
			}
		}
		LeftBtn.SetActive(true);
		LeftBtn.transform.localPosition = new Vector3(-80f, 0f, 0f);
		RightBtn.SetActive(true);
		RightBtn.transform.localPosition = new Vector3(80f, 0f, 0f);
		// The left label follows the equip state. Any other state keeps the previous text.
		if (_fashionEquipType == FashionEquipType.HasEquip)
		{
			LeftBtnLbl.text = "已装备";
		}
		else if (_fashionEquipType == FashionEquipType.CanEquip)
		{
			LeftBtnLbl.text = "装  备";
		}
		else if (_fashionEquipType == FashionEquipType.CanGet)
		{
			LeftBtnLbl.text = "购  买";
		}
	}

	public void UpdateGFXPanelDisplay()
	{
		if (!(_curFashionItem == null))
		{
			GFXPanel.gameObject.SetActive(true);
			GFXPanel.UpdateUI(_curFashionItem.Data.AddAttack, _curFashionItem.Data.AddDefence, _curFashionItem.Data.AddHealth);
		}
	}

	public void UpdateHasCharTips()
	{
		// The character counts as not owned when its id is absent from the owned cards or maps to
		// 0; the buttons are then hidden.
		if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_cardData.ID) || ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_cardData.ID] == 0)
		{
			NoHasCharTips.SetActive(true);
			BtnRoot.SetActive(false);
		}
		else
		{
			NoHasCharTips.SetActive(false);
			BtnRoot.SetActive(true);
		}
	}

	public void OnGainFashion(int fashionId)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		for (int i = 0; i < _fashionItems.Count; i++)
		{
			// Only the item with the gained id is refreshed.
			if (_fashionItems[i].Data.Id == fashionId)
			{
				_fashionItems[i].SetData(_fashionItems[i].Data);
			}
		}
		UpdateBtnDisplay();
	}

	public void OnEquipFashion(int fashionId)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		for (int i = 0; i < _fashionItems.Count; i++)
		{
			_fashionItems[i].SetData(_fashionItems[i].Data);
		}
		UpdateBtnDisplay();
	}

	public void OnUpgradeStar()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		UpdateHasCharTips();
	}

	public void OnSelectCardItem(CardData cardData)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		SetData(cardData, _itemType);
	}

	private void OnCenterCallback(GameObject centeredObject)
	{
		// Centering events from a strip opened for another item type are dropped.
		if (_openPanelItemType != _itemType)
		{
			return;
		}
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (centeredObject == null)
		{
			return;
		}
		FashionItem component = centeredObject.GetComponent<FashionItem>();
		// Re-centering on the same item does no work.
		if (component.Equals(_curFashionItem))
		{
			return;
		}
		_curFashionItem = component;
		// The centered id is stored in the ConfigManager test field for its type; other types set
		// neither field.
		if (_itemType == ItemType.Weapon)
		{
			ConfigManager.Instance.TestWeaponId = _curFashionItem.Data.Id;
		}
		else if (_itemType == ItemType.Skin)
		{
			ConfigManager.Instance.TestSkinId = _curFashionItem.Data.Id;
		}
		UpdateBtnDisplay();
		UpdateGFXPanelDisplay();
		// The manager is notified last, after this panel's buttons and stats match the new item.
		_manager.OnCenterItem(_curFashionItem, _itemType);
	}

	private void OnCenterCompleteCallback()
	{
		_curFinishFashionItem = _curFashionItem;
	}

	/// <summary>
	/// Acts on the state from the last UpdateBtnDisplay. HasEquip and other states do nothing.
	/// </summary>
	public void Invoke_LeftBtn()
	{
		if (_fashionEquipType == FashionEquipType.CanEquip)
		{
			ProxyUser.Instance.ReqEquipFashion((byte)_cardData.ID, _curFashionItem.Data.Id, _itemType);
			return;
		}
		if (_fashionEquipType == FashionEquipType.CanGet)
		{
			HudBuyFashion hudBuyFashion = HudManager.Instance.OpenHud(HudType.HudBuyFashion) as HudBuyFashion;
			if (hudBuyFashion != null)
			{
				hudBuyFashion.SetData(_curFashionItem.Data, _itemType);
			}
			return;
		}
	}

	public void Invoke_RightBtn()
	{
		// Trial use is refused during a guide, with a one-second tip.
		if (GuideManager.Instance.Guiding)
		{
			HudTips.Instance.PlayTip("教学引导不能试用", 1f);
			return;
		}
		// Records the hud to return to and the test character, sets test level -2, clears room
		// state, picks the single-test fight mode, then loads the Test scene.
		GameRunningData.Instance.BattleToMainHud = _manager.HudType;
		if (_cardData != null)
		{
			ConfigManager.Instance.TestCharacterId = (byte)_cardData.ID;
		}
		ConfigManager.Instance.TestLevel = -2;
		ProxyRoom.Instance.RoomState = null;
		GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
		HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);
		if (_cardData != null)
		{
			// The try-use statistic is counted only when a character was set.
			ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1);
		}
	}

	public void DoChangeFashionType()
	{
		// Slides the content in from x=500 to 0 over 0.3 s, with an OutBack overshoot.
		DoTweenTrans.localPosition = new Vector3(500f, 0f, 0f);
		DoTweenTrans.DOLocalMoveX(0f, 0.3f).SetEase(Ease.OutBack);
	}

	public void OpenPanel(ItemType itemType)
	{
		// Must precede SetData, or center callbacks for the new type are ignored.
		_openPanelItemType = itemType;
		gameObject.SetActive(true);
	}

	public void SetInitSelectFashionId(int fashionId)
	{
		_initSelectFashionId = fashionId;
	}
}
