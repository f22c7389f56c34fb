/*
 * Draws one shop offer cell from a gift bag record and handles its purchase. SetData stores the
 * offer and its sold-out and first-buy flags, looks up the buy record, chooses between a
 * real-money price and a gold or item cost, and parses the reward list before redrawing.
 * Invoke_Click either starts a real-money payment or checks balances and sends an exchange or
 * integral shop request. ExchangeSuccess then records the purchase, broadcasts it so every grid
 * can redraw the offer, and sends analytics events.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewShopItem : MonoBehaviour 
{
	public GameObject DoubleByFirst;
	public GameObject DisCount;
	public UILabel DisCountValue;
	
	public UILabel NameLbl;
	
	public GameObject CardRoot;
	public UI2DSprite CardFrameLevel;
	public UI2DSprite IconSprite;
	public UI2DSprite CardLevelSprite;
	
	public UI2DSprite PicSprite;
	
	public GameObject SellOut;
	
	public GameObject RmbRoot;
	public UILabel RmbCostLbl;
	
	public GameObject NoRmbRoot;
	public UI2DSprite NoRmbCostSprite;
	public UILabel NoRmbCostLbl;
	
	public UILabel SuiPianNumLbl;
	public GameObject CardSuiPianFlagObj;

	private GiftBagData _giftBagData;
	public GiftBagData GiftBagData
	{
		get { return _giftBagData; }
	}
	
	private BuyData _buyData;
	
	private bool _isSellOut;
	private bool _isFirstBuy;
	/// <summary>
	/// True when the buy record has a pay code other than empty or "0", meaning the offer is paid
	/// with real money.
	/// </summary>
	private bool _rmbCost;
	/// <summary>
	/// Reward pairs parsed from the gift bag string, x as item id and y as count; only the first
	/// pair drives the display.
	/// </summary>
	private List<Vector2> _rewards;
	
	public GameObject XiYouFxRoot;
	
	public void Init()
	{
		// NewShopPanel calls this before each SetData, so the rare-item effect starts hidden and
		// UpdateUI turns it on only for a quality 5 first reward.
		XiYouFxRoot.SetActive(false);
	}
	
	public void SetData(GiftBagData giftBagData, bool isSellOut, bool isFirstBuy)
	{
		_giftBagData = giftBagData;
		_isSellOut = isSellOut;
		_isFirstBuy = isFirstBuy;
		
		if (_giftBagData != null)
		{
			_buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
		}
		
		if (string.IsNullOrEmpty(_buyData.PayCode) || _buyData.PayCode == "0")
		{
			_rmbCost = false;
		}
		else
		{
			_rmbCost = true;
		}
		
		_rewards = Common.GetRewardItemsByStr(_giftBagData.Reward);
		
		UpdateUI();
	}
	
	public void UpdateUI()
	{
		// The double-reward badge needs both the gift bag's flag and a first purchase.
		DoubleByFirst.SetActive(_giftBagData.DoubleByFirst && _isFirstBuy);
		SellOut.SetActive(_isSellOut);
		// Sold-out cells lose their collider so they take no clicks.
		GetComponent<BoxCollider2D>().enabled = !_isSellOut;
		// A discount of 1 or more means full price; below 1 it is shown times ten, so 0.5 appears
		// as 5 followed by the discount suffix.
		if (_giftBagData.Discount >= 1)
		{
			DisCount.SetActive(false);
		}
		else
		{
			DisCount.SetActive(true);
			DisCountValue.text = (_giftBagData.Discount * 10).ToString () + "折";
		}
		
		// Without rewards or a known first reward item, the picture, name and price parts keep
		// whatever they showed before.
		if (_rewards == null || _rewards.Count == 0)
		{
			return;
		}

		NewItemData newItemData = DataManager.NewItemData.GetObject((int)_rewards[0].x);
		if (newItemData == null)
		{
			return;
		}
		if(newItemData.ItemQuality == 5)
		{
			XiYouFxRoot.SetActive(true);
		}
		else
		{
			XiYouFxRoot.SetActive(false);
		}
		
		// Item types 1 and 2 show the gift bag's own picture and name; every other type shows the
		// reward item as a card with quality frame and count.
		if (newItemData.ItemType == 1 || newItemData.ItemType == 2)
		{
			PicSprite.gameObject.SetActive(true);
			CardRoot.gameObject.SetActive(false);
			
			PicSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Shop/Pic/" + _giftBagData.Pic);
			
			// A nonzero CardName switch shows the regular name; otherwise the NameNoIp variant is
			// used when set, and the card branch below chooses the same way.
			if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
			{
				NameLbl.text = _giftBagData.Name;
			}
			else
			{
				if (string.IsNullOrEmpty(_giftBagData.NameNoIp))
				{
					NameLbl.text = _giftBagData.Name;
				}
				else
				{
					NameLbl.text = _giftBagData.NameNoIp;
				}
			}
			PicSprite.MakePixelPerfect();
			SuiPianNumLbl.gameObject.SetActive(false);
			CardSuiPianFlagObj.SetActive(false);
		}
		else
		{
			PicSprite.gameObject.SetActive(false);
			CardRoot.gameObject.SetActive(true);
			CardFrameLevel.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)newItemData.ItemQuality);
			IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + newItemData.IconName);
			// Character fragments use a 94 icon and get a card-level badge when a card record
			// shares the item's ID; other items use 76 and no badge.
			if (newItemData.ItemType == (int)ItemType.CharacterFlagment)
			{
				IconSprite.width = 94;
				IconSprite.height = 94;
				CardData cardData = DataManager.CardData.GetObject(newItemData.ID);
				if (cardData != null)
				{
					CardLevelSprite.sprite2D = Common.LoadCardLevelSprite((CARD_LEVEL)cardData.Level);
					CardLevelSprite.gameObject.SetActive(true);
				}
				else
				{
					CardLevelSprite.gameObject.SetActive(false);
				}
			}
			else
			{
				IconSprite.width = 76;
				IconSprite.height = 76;
				CardLevelSprite.gameObject.SetActive(false);
			}
			
			if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
			{
				NameLbl.text = newItemData.Name;
			}
			else
			{
				if (!string.IsNullOrEmpty(newItemData.NameNoIp))
				{
					NameLbl.text = newItemData.NameNoIp;
				}
				else
				{
					NameLbl.text = newItemData.Name;
				}
			}
			
			SuiPianNumLbl.gameObject.SetActive(true);
			// Shows the first reward's count, so a count of 30 reads "x30".
			SuiPianNumLbl.text = "x" + _rewards[0].y;	
			if (newItemData.ItemType == (int)ItemType.CharacterFlagment || newItemData.ItemType == (int)ItemType.KungFuFlagmemt)
			{
				CardSuiPianFlagObj.SetActive(true);
			}
			else
			{
				CardSuiPianFlagObj.SetActive(false);
			}
		}
		
		if (_rmbCost)
		{
			RmbRoot.gameObject.SetActive(true);
			NoRmbRoot.gameObject.SetActive(false);
			// The real-money price is stored in hundredths: 650 shows as 6.5 followed by the
			// currency suffix.
			RmbCostLbl.text = (_buyData.Price / 100.0f).ToString() + "元";
		}
		else
		{
			RmbRoot.gameObject.SetActive(false);
			NoRmbRoot.gameObject.SetActive(true);
			// A positive gold cost takes precedence, shown with item 1's icon, the same id the
			// exchange request below uses for gold; otherwise the cost item's count and icon are
			// shown.
			if (_buyData.GoldCost > 0)
			{
				NoRmbCostLbl.text = _buyData.GoldCost.ToString();
			}
			else
			{
				NoRmbCostLbl.text = _buyData.CostItemNum.ToString();
			}
			
			if (_buyData != null && _buyData.GoldCost > 0)
			{
				NoRmbCostSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + DataManager.NewItemData.GetObject(1).IconName);
			}
			else
			{
				NoRmbCostSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + DataManager.NewItemData.GetObject(_buyData.CostItemId).IconName);
			}
		}
	}
	
	public void Invoke_Click()
	{
		if (_isSellOut)
		{
			return;
		}
		
		if (_rmbCost)
		{
			// The rewards, discount and double flag are stored on ProxyUser before the payment
			// starts, with ExchangeSuccess as its success callback.
			ProxyUser.Instance.RmbRewards = _rewards;
			ProxyUser.Instance.RmbDiscount = _giftBagData.Discount;
			ProxyUser.Instance.RmbDoubleRate = _giftBagData.DoubleByFirst && _isFirstBuy;
			
			ProxyUser.Instance.RmbSuccessCallback = ExchangeSuccess;
			
			PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbFailed));
		}
		else
		{
			// Gold is checked first even for item-priced offers; a GoldCost of 0 passes with any
			// balance.
			if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _buyData.GoldCost)
			{
				HudBuyGoldOrSilver hud = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
				hud.SetData((int)ItemType.Gold, _buyData.GoldCost, SystemType.ShopSystem);
			}
			else
			{
				// Item costs are checked against the bag, except the integral medal, which is
				// checked against the medal balance below.
				if (_buyData.CostItemId != 0 && _buyData.CostItemNum > 0 && _buyData.CostItemId != (int)ItemType.IntegralMedal)
				{
					if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(_buyData.CostItemId) ||
					    ProxyUser.Instance.RecLogin.UserInfo.Bag[_buyData.CostItemId] < _buyData.CostItemNum)
					{
						NewItemData newItemData = DataManager.NewItemData.GetObject(_buyData.CostItemId);
						HudTips.Instance.PlayTip(newItemData.Name + "数量不足", 1);

						return;
					}					
				}

				//兑换逻辑
				if (_buyData.CostItemId != 0 && _buyData.CostItemNum > 0 && _buyData.CostItemId == (int)ItemType.IntegralMedal)
				{
					if (ProxyUser.Instance.RecGetUserIntegralData.info.metal < _buyData.CostItemNum)
					{
						NewItemData newItemData = DataManager.NewItemData.GetObject(_buyData.CostItemId);
						HudTips.Instance.PlayTip(newItemData.Name + "数量不足", 1);
						
						return;
					}
				}

				// The integral medal buys through the integral shop request and skips the gold
				// exchange below.
				if (_buyData.CostItemId == (int)ItemType.IntegralMedal)
				{
					ProxyUser.Instance.ReqBuyIntegralShopItem(_giftBagData, ExchangeSuccess);
					
					return;
				}
				
				// Gold goes under item id 1 and each reward pair as id to count; a repeated reward
				// id would make Dictionary.Add throw.
				Dictionary<int, int> costDic = new Dictionary<int, int>();
				costDic.Add(1, _buyData.GoldCost);
				
				Dictionary<int, int> rewardDic = new Dictionary<int, int>();
				for (int i = 0; i < _rewards.Count; i++)
				{
					rewardDic.Add((int)_rewards[i].x, (int)_rewards[i].y);
				}
				
				ProxyUser.Instance.ReqExchangeItem(costDic, rewardDic, _giftBagData.Discount, _isFirstBuy && _giftBagData.DoubleByFirst, ExchangeSuccess);
			}
		}
	}
	
	/// <summary>
	/// Passed as the success callback to the real-money path and to both exchange requests.
	/// </summary>
	private void ExchangeSuccess()
	{
		if (_giftBagData == null)
		{
			return;
		}
		
		// Daily-limited offers are also recorded as sold, which the grid's SoldGiftBags check
		// turns into the sold-out state.
		if (_giftBagData.OnlyBuyOnceEveryDay)
		{
			ProxyUser.Instance.ReqRecordSoldGiftBags(_giftBagData.Id);
		}

		// Marking the id as bought ends the first-buy state, since grids pass first-buy only for
		// ids missing from GetHasBuyGiftBagIds.
		ProxyUser.Instance.SetHasBuyGiftBagId(_giftBagData.Id);
		
		// HudShop forwards the display message to every grid holding this offer, and DaoJvPanel
		// counts the purchase message in its statistics.
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _giftBagData.Id);
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BUY_NEWSHOPITEM_SUCCESS.ToString(), _giftBagData.Id);
		
		if (_rewards == null || _rewards.Count == 0)
		{
			return;
		}
		
		if (_giftBagData.GiftBagType == GiftBagType.BuySilver)
		{
			CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop_Silver, _giftBagData.Name);
			
		}
		
		// Analytics use the first reward's item name; regular and integral shop items report
		// fragment purchases under separate events, and other reward types send nothing.
		if(_giftBagData.GiftBagType == GiftBagType.ShopItem)
		{
			int forItemId = (int)_rewards[0].x;
			int forCount = (int)_rewards[0].y;
			
			string forTestEventName = string.Empty;
			if(forItemId != 0)
			{
				forTestEventName = DataManager.NewItemData.GetObject(forItemId).Name;
				if(Common.GetItemType(forItemId) == ItemType.CharacterFlagment)
				{
					CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop_RolePart,forTestEventName);
				}

				else if(Common.GetItemType(forItemId) == ItemType.KungFuFlagmemt)
				{
					CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop_WuGongPart,forTestEventName);
					
				}
			}
		}

		else if(_giftBagData.GiftBagType == GiftBagType.IntegralShopItem)
		{
			int forItemId = (int)_rewards[0].x;
			int forCount = (int)_rewards[0].y;
			
			string forTestEventName = string.Empty;
			if(forItemId != 0)
			{
				forTestEventName = DataManager.NewItemData.GetObject(forItemId).Name;
				if(Common.GetItemType(forItemId) == ItemType.CharacterFlagment)
				{
					CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop2_RolePart,forTestEventName);
				}
				
				else if(Common.GetItemType(forItemId) == ItemType.KungFuFlagmemt)
				{
					CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop2_WuGongPart,forTestEventName);
					
				}
			}
		}
    }
}
