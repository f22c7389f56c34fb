/*
 * Shows the DaoJu item shop grid next to a refresh tips panel and keeps both current through
 * broadcast messages. AddListener and ReleaseListener pair up, subscribing and unsubscribing the
 * same four handlers plus the tips panel's own listeners. A reset of sold gift bags may redraw the
 * offers, a refresh-count drop or an item exchange reloads the tips data, and a shop purchase is
 * counted in user statistics.
 */
using UnityEngine;

public class DaoJvPanel : MonoBehaviour 
{
	public NewShopPanel NewShopPanel;
	public VipBuyTipsPanel VipBuyTipsPanel;
	
	public void Init()
	{
		gameObject.SetActive(true);
		NewShopPanel.Init(HudShopType.DaoJu);
		VipBuyTipsPanel.Init(HudType.HudShop, false, false);
		VipBuyTipsPanel.SetData(VipRefreshType.ShopItemRefresh, string.Empty, null, null, null);
	}
	
	public void AddListener()
	{
		VipBuyTipsPanel.AddListener();
		
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
		Broadcast.BroadcastMsg.Instance.AddListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.BUY_NEWSHOPITEM_SUCCESS.ToString(), OnBuyNewShopItem);
	}
	
	public void ReleaseListener()
	{
		VipBuyTipsPanel.ReleaseListener();
		
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.BUY_NEWSHOPITEM_SUCCESS.ToString(), OnBuyNewShopItem);
	}
	
	public void UpdateUI()
	{		
		NewShopPanel.UpdateUI();
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	private void OnSoldGiftBagsSuccess()
	{
		AudioManager.PlaySound(AudioManager.RefreshItemPath, 0.1f, 1);
		
		// Only grids with CanRandom set draw a new random set; otherwise the redraw below keeps
		// the current offers and just refreshes their sold-out and first-buy state.
		if (NewShopPanel.CanRandom)
		{
			NewShopPanel.RandomData();
		}
		
		UpdateUI();
	}
	
	private void OnRefreshReduceCount(VipRefreshType type)
	{
		// Refresh-count changes for other refresh types are ignored here.
		if (type == VipRefreshType.ShopItemRefresh)
		{
			VipBuyTipsPanel.SetData(VipRefreshType.ShopItemRefresh, string.Empty, null, null, null);
		}
	}
	
	private void OnBuyVIPSuccess()
	{
		VipBuyTipsPanel.SetData(VipRefreshType.ShopItemRefresh, string.Empty, null, null, null);
	}
	
	private void OnBuyNewShopItem(int giftBagId)
	{
		// NewShopItem broadcasts this message for purchases in any grid, so the purchase is only
		// counted while this panel is active.
		if (!gameObject.activeSelf)
		{
			return;
		}
		
		ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.ItemShopBuy, 1);
	}
}
