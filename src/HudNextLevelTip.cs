/*
 * Decides, after a first clear, whether to show a tip about what the next level drops. It then
 * fills that tip for three item kinds. HudLevelResult calls PopNextLevelDropItemTip after
 * OpenPanel. The result is _needShowTips, which HudLevelResult checks on close. It then opens this
 * panel with a callback, and closing the panel runs that callback once. Each branch works out a
 * current count and a target count. UpdateUI turns them into a "current/needed" label and a fill
 * bar.
 */
using UnityEngine;
using System.Collections.Generic;

//首通关关卡结算时掉落下一关掉落的物品
public class HudNextLevelTip : MonoBehaviour
{
	//防止点击关闭时直接关闭
	private float _openTiming;
	
	private HudLevelResult _manager;
	
	public Transform CardPos;
	
	public NewItem Item;
	
	public WuXueItem WuXueItem;
	
	public UILabel Name;

	public UILabel TextTip;
	
	//依然拥有碎片数
	private int _curSuiPian;
	private int _needSuiPianNum;

	public UILabel CurMaxSuiPianLbl;
	
	public UI2DSprite SuiPianProgressSprite;
	
	private CardInfo _cardInfo;
	
	private CardData _cardData;
	
	public GFXPanel GFXPanel;
	
	/// <summary>
	/// Read by HudLevelResult.Invoke_Close; it stays true after a successful pop until this panel
	/// is closed with init false.
	/// </summary>
	public bool _needShowTips;
	
	private string _tempName;
	private string _tempTip;
	
	private int _itemId;
	private int _itemNum;
	
	public void Init (HudLevelResult manager)
	{
		
		_manager = manager;
		
		_needShowTips = false;
	
	}
	
	private NewItemData ItemData;
	public void PopNextLevelDropItemTip ()
	{
		//判断是否另外需要显示下一关掉落
		
		int[] nextLevelDropItems = Util.GetIntArrayFromString (_manager.Data.NextLevelAwardsTip);
		// NextLevelAwardsTip is read as an item id followed by a count. No tip is shown if the
		// string gives no array, gives a single value, or the level was not a first clear.
		if (nextLevelDropItems == null || nextLevelDropItems.Length == 1 || !_manager.FirstPass) {
		
			_needShowTips = false;
		
			return;
		}
		
		_itemId = nextLevelDropItems [0];
		
		_itemNum = nextLevelDropItems [1];
		
		// The branches below test ItemData.ItemType independently. An item type that matches none
		// leaves _needShowTips at its previous value and still reaches UpdateUI.
		ItemData = DataManager.NewItemData.GetObject (_itemId);
		//卡牌
		if (ItemData.ItemType == 100) {
			//拥有卡牌
			if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey ((byte)_itemId)) {
				// An owned card gets no tip, and UpdateUI is skipped for it.
				_needShowTips = false;
				return;
			}
			
			// The item view is created once under CardPos and reused on later calls; the
			// weapon-scroll branch reuses the same Item.
			if (Item == null) {
				Item = ((GameObject)Instantiate (GameRunningData.Instance.Load (ResourceType.Hud + "/Items/Item") as GameObject)).GetComponent<NewItem> ();
				Item.transform.parent = CardPos.transform;
				Item.transform.localPosition = Vector3.zero;
				Item.transform.localScale = new Vector3 (1.35f, 1.35f, 1.35f);
			}
			
			Item.m_alignment = AlignMentType.OnlyPic;
			
			Item.Init (_itemId);
			
			_needShowTips = true;
			
			GFXPanel.gameObject.SetActive (true);
			
			_cardData = DataManager.CardData.GetObject (_itemId);
			
			_curSuiPian = Common.GetItemNumber (_itemId);
			
			// The first value of CardFragMentNum is the fragment count shown as the target.
			_needSuiPianNum = Util.GetIntArrayFromString (_cardData.CardFragMentNum) [0];
		
			Vector3 tempGValues = Vector3.zero;
			
			// Base attack, defence and health strings are split on '|' and indexed by
			// CardStarShowAdd for the stats panel.
			tempGValues.x = Util.GetIntArrayFromString (_cardData.BaseAttackValue, '|') [_cardData.CardStarShowAdd];

			tempGValues.y = Util.GetIntArrayFromString (_cardData.BaseDefenceValue, '|') [_cardData.CardStarShowAdd];

			tempGValues.z = Util.GetIntArrayFromString (_cardData.BaseHealthValue, '|') [_cardData.CardStarShowAdd];
			
			GFXPanel.UpdateUI ((int)tempGValues.x, (int)tempGValues.y, (int)tempGValues.z);          
			
			_tempTip = "再进行一关可以获得[ef1e02]" + _itemNum.ToString () + "个" + _tempName + "[-]碎片！";
			
		}
		//武学
		if (ItemData.ItemType == 700) {
			// As with Item, the martial-art view is created once and reused.
			if (WuXueItem == null) {
				WuXueItem = ((GameObject)Instantiate (GameRunningData.Instance.Load (ResourceType.Hud + "/Items/WuXueItem") as GameObject)).GetComponent<WuXueItem> ();
				WuXueItem.transform.parent = CardPos.transform;
				WuXueItem.transform.localPosition = new Vector3 (-10, -20, 0);
				WuXueItem.transform.localScale = Vector3.one;
			}
			
			List<WuGongData> wuGongDatas = new List<WuGongData> ();
			for (int wuIndex = 0; wuIndex < DataManager.WuGongData.Objects.Count; wuIndex++) {
				if (DataManager.WuGongData.Objects [wuIndex].ItemId == _itemId) {
					wuGongDatas.Add (DataManager.WuGongData.Objects [wuIndex]);
				}
			}
			WuGongData currentWuxue = null;
			WuGongData nextStepWuGongData = null;
			// The current entry is the first matching martial art the user already owns. If none
			// is owned, it is the minimum entry for this item id.
			if (wuGongDatas != null && wuGongDatas.Count > 0) {
				foreach (WuGongData item in wuGongDatas) {
					if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey (item.Id)) {
						currentWuxue = item;
						break;
					}
				}
				if (currentWuxue == null) {
					currentWuxue = DataManager.GetMinWuGongDataByItemId (_itemId);
				}
			}
			
			if (currentWuxue != null) {
				nextStepWuGongData = DataManager.GetNextStepWuGongData (currentWuxue);
			}
			WuXueItem.SetData (nextStepWuGongData.Id, 0);

			WuXueItem.SelectFxObj.SetActive (false);
			WuXueItem.EquippedFlag.SetActive (false);
			WuXueItem.ItemLbl.gameObject.SetActive (false);
			WuXueItem.RedPoint.gameObject.SetActive (false);

			GFXPanel.gameObject.SetActive (false);
			_curSuiPian = Common.GetItemNumber (_itemId);
			
			// When the next step is the same entry as the current one, there is no further step.
			// The target is then 0 and the tip is suppressed.
			if (nextStepWuGongData == currentWuxue) {
				_needSuiPianNum = 0;
				_needShowTips = false;
			} else {
				_needSuiPianNum = nextStepWuGongData.UpgradeStepItemNumber2;
				_needShowTips = true;
			}

			_tempTip = "再进行一关可以获得[ef1e02]" + _itemNum.ToString () + "个" + _tempName + "[-]碎片！";
		}
		//武器画卷
		if (ItemData.ItemType == 14) {
			_needShowTips = true;
			
			if (Item == null) {
				Item = ((GameObject)Instantiate (GameRunningData.Instance.Load (ResourceType.Hud + "/Items/Item") as GameObject)).GetComponent<NewItem> ();
				Item.transform.parent = CardPos.transform;
				Item.transform.localPosition = new Vector3 (0, -18, 0);
				Item.transform.localScale = new Vector3 (1.35f, 1.35f, 1.35f);
			}
			
			Item.m_alignment = AlignMentType.OnlyPic;
			
			Item.Init (_itemId);
			
			GFXPanel.gameObject.SetActive (false);
			
			_curSuiPian = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin;
			
			// At 999 or more, none of the tiers match and _needSuiPianNum keeps whatever value it
			// already held.
			if (_curSuiPian < 140) {
				_needSuiPianNum = 140;
			} else if (_curSuiPian < 240) {
				_needSuiPianNum = 240;
			} else if (_curSuiPian < 600) {
				_needSuiPianNum = 600;
			} else if (_curSuiPian < 999) {
				_needSuiPianNum = 999;
			}
			
			_tempTip = "再进行一关可以获得[ef1e02]" + _itemNum.ToString () + "个" + _tempName + "[-]！";
		}
		// UpdateUI runs for every path that gets here, including the martial-art case where the
		// tip is suppressed.
		UpdateUI ();
	}
	
	public void UpdateUI ()
	{
		// A non-zero CardName switch always shows Name; otherwise NameNoIp is used when it is
		// non-empty.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0) {
			_tempName = ItemData.Name;
		} else {
			if (string.IsNullOrEmpty (this.ItemData.NameNoIp)) {
				_tempName = ItemData.Name;
			} else {
				_tempName = ItemData.NameNoIp;
			}
		}
		Name.text = _tempName;
		
		TextTip.text = _tempTip;

		CurMaxSuiPianLbl.text = _curSuiPian.ToString () + "/" + _needSuiPianNum.ToString ();
		
		// The fill is current divided by needed, so 30 of 60 gives 0.5. Values above 1, including
		// the infinity from a zero target with a positive count, are clamped to 1.
		SuiPianProgressSprite.fillAmount = (float)_curSuiPian / (float)_needSuiPianNum;
		
		if(SuiPianProgressSprite.fillAmount>1)
		{
			SuiPianProgressSprite.fillAmount = 1;
		}
	}
	
	private System.Action _callback;
	/// <summary>
	/// Resetting _openTiming starts the 0.7 window during which Invoke_CloseTips is ignored.
	/// </summary>
	public void OpenPanel (System.Action callback)
	{
		_callback = callback;
		
		gameObject.SetActive (true);
		
		_openTiming = 0;
	}

	/// <summary>
	/// init true is used during HudLevelResult.Init so _needShowTips is not cleared there. A normal
	/// close clears it.
	/// </summary>
	public void ClosePanel (bool init = false)
	{
		gameObject.SetActive (false);
		_openTiming = 0;
		
		if (!init) {
		
			_needShowTips = false;
		
		}

		// The callback is cleared before the next open, so it runs at most once per OpenPanel.
		if (_callback != null) {
			_callback.Invoke ();
			_callback = null;
		}
	}

	private void Update ()
	{
		// The timer counts even while no close is possible; OpenPanel and ClosePanel reset it.
		_openTiming += Time.deltaTime;
	}

	public void Invoke_CloseTips ()
	{
		// Taps within 0.7 seconds of opening are ignored.
		if (_openTiming < 0.7f) {
			return;
		}
		ClosePanel ();
	}
}
