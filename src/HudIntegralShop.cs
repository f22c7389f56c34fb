/*
 * Drives the points-shop HUD: Init wires the bottom info panel, the VIP refresh tips panel and the
 * NewShopPanel to this shop type, then draws once. Broadcast messages keep those panels in step
 * afterwards. Purchase and points-data messages redraw the bottom panel, item-display and
 * sold-gift-bag messages redraw single items, and refresh-count messages reset the tips panel.
 * AddListener and ReleaseListener register and remove the same handlers, so any handler added to
 * one must be mirrored in the other.
 */
using UnityEngine;
using Broadcast;

public class HudIntegralShop : HudBase
{
    /// <summary>
    /// Selects the shop kind; only SHOP_TYPE.INTEGRAL_SHOP subscribes to the reset and buy messages
    /// and waits for JiFengShopData before drawing.
    /// </summary>
    public SHOP_TYPE m_type;
    public ShopBottomInfoPanel m_bottompanel;
    public ShopItemPanel m_shoppanel;
    public VipBuyTipsPanel VipBuyTipsPanel;
    public NewShopPanel NewShopPanel;

    public override void Init()
    {
        base.Init();
        // The bottom panel keeps this type so that its own UpdateUI knows which shop text to draw.
        m_bottompanel.Init(this, m_type);
        VipBuyTipsPanel.Init(global::HudType.HudShop, false, false);
        // The tips panel is pointed at the JiFen item refresh; OnRefreshReduceCount and
        // OnBuyVIPSuccess repeat this exact call to refresh it later.
        VipBuyTipsPanel.SetData(VipRefreshType.JiFenShopItemRefresh, string.Empty);

        NewShopPanel.Init(HudShopType.JiFen);
        // Drawing comes after NewShopPanel.Init so the panel is set up for the JiFen shop before
        // UpdateUI reaches it.
        UpdateUI();
    }

    public override void End()
    {
        base.End();
    }
    public override void AddListener()
    {
        base.AddListener();

        // This condition must match the one in ReleaseListener; if m_type changed between the two
        // calls, a listener would be left registered or released twice.
        if (m_type.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
            BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_INTEGRALSHOP.ToString(), ResetIntegralShop);
            BroadcastMsg.Instance.AddListener(MSG_HUD.INTEGRAL_SHOP_BUY_ITEM.ToString(), OnBuyItemResponse);
        }


        VipBuyTipsPanel.AddListener();

        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
        BroadcastMsg.Instance.AddListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);
        BroadcastMsg.Instance.AddListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), OnUserIntegralDataUpdate);
        // Both this message and RECORD_SOLD_GIFT_BAGS_SUCCESS carry a gift bag id and route to the
        // same single-item redraw.
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        if (m_type.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
            BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_INTEGRALSHOP.ToString(), ResetIntegralShop);
            BroadcastMsg.Instance.ReleaseListener(MSG_HUD.INTEGRAL_SHOP_BUY_ITEM.ToString(), OnBuyItemResponse);
        }

        VipBuyTipsPanel.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
        BroadcastMsg.Instance.ReleaseListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), OnUserIntegralDataUpdate);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);
    }



    public void UpdateUI()
    {
        // For the integral shop, nothing is drawn until its shop table is loaded; any other shop
        // type draws straight away.
        if(m_type.Equals(SHOP_TYPE.INTEGRAL_SHOP) && DataManager.JiFengShopData == null)
        {
            return ;
        }

        NewShopPanel.UpdateUI();
    }

    void ResetIntegralShop()
    {
    }

    void OnBuyItemResponse()
    {
        m_bottompanel.UpdateUI();
    }

    public void CloseHud()
    {
    }

    void OnRefreshReduceCount(VipRefreshType type)
    {
        // VIP refresh broadcasts for other refresh types are ignored here, so only the JiFen
        // counter is reloaded.
        if (type == VipRefreshType.JiFenShopItemRefresh)
        {
            VipBuyTipsPanel.SetData(VipRefreshType.JiFenShopItemRefresh, string.Empty);
        }
    }
    void OnBuyVIPSuccess()
    {
        VipBuyTipsPanel.SetData(VipRefreshType.JiFenShopItemRefresh, string.Empty);
    }

    void OnUserIntegralDataUpdate()
    {
        m_bottompanel.UpdateUI();
    }
    void UpdateItemDisplay(int giftBagId)
    {
        NewShopPanel.UpdateItemDisplay(giftBagId);
    }
    /// <summary>
    /// After a sold-gift-bag reset, this reloads the free-refresh counter, may reshuffle the items,
    /// redraws, and plays the refresh sound.
    /// </summary>
    void OnSoldGiftBagsSuccess()
    {
        // The remaining free count is read from the user's reset counts under key 7; when that key
        // is absent the counter falls back to 0 rather than keeping its old value.
        if (ProxyUser.Instance.RecLogin.UserInfo.ResetCount.ContainsKey(7))
        {
            VipBuyTipsPanel.RemindFreeCount = ProxyUser.Instance.RecLogin.UserInfo.ResetCount[7];
        }
        else
        {
            VipBuyTipsPanel.RemindFreeCount = 0;
        }

        // Items are reshuffled only when the panel allows it; UpdateUI below redraws in either
        // case.
        if (NewShopPanel.CanRandom)
        {
            NewShopPanel.RandomData();
        }

        UpdateUI();
        VipBuyTipsPanel.UpdateUI();
        AudioManager.PlaySound(AudioManager.RefreshItemPath, 0.1f, 1.0f);
    }
}
