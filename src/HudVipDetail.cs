/*
 * VIP detail HUD with silver, gold and diamond tabs. Init caches each tier's gift-bag row from
 * DataManager and opens the tab for the player's current tier; no VIP opens the silver tab. Each
 * tab method toggles the selection objects, refreshes the VipDecribeItem rows and the grid, and
 * stores the tier's gift bag, buy data and rewards for Invoke_Buy. A purchase goes through
 * PGIAPManager with _buying set. The EXCHANGE_ITEM_SUCCESS broadcast then reaches OnBuySuccess,
 * which closes the HUD and may unlock a card.
 */
using UnityEngine;
using System.Collections.Generic;

/////////////////////////////
/// VIP详细信息
/////////////////////////////
public class HudVipDetail : HudBase
{
    public List<VipDecribeItem> VipItems; 
    public List<GameObject> SelectSilverObjects;
    public List<GameObject> SelectGoldenObjects;
    public List<GameObject> SelectDiamondObjects;

    public UILabel Title;
    public UILabel RmbCost;

    public GameObject BtnRoot;

    public List<UILabel> NameLbls;

    /// <summary>
    /// Rewards of the shown tier as Vector2 values whose x is read as an item id. Invoke_Buy hands
    /// this list to ProxyUser.RmbRewards.
    /// </summary>
    private List<Vector2> _rewards = null;

    private GiftBagData _giftBagData_Silver = null;
    private GiftBagData _giftBagData_Gold = null;
    private GiftBagData _giftBagData_Diamond = null;
    private GiftBagData _curGiftBagData = null;

    private BuyData _buyData = null;

    /// <summary>
    /// True from Invoke_Buy until BuyItemOverCallback runs. OnBuySuccess ignores the broadcast
    /// while this is false, so an exchange started elsewhere does not close this HUD.
    /// </summary>
    private bool _buying = false;

    public UIGrid Grid;

    private VipType _curVipType;

    public override void Init()
    {
        base.Init();

        _buying = false;

        #region UI显示处理
        //初始化UI显示
        for (int i = 0; i < SelectDiamondObjects.Count; i++)
        {
            SelectDiamondObjects[i].SetActive(true);
        }

        for (int i = 0; i < SelectGoldenObjects.Count; i++)
        {
            SelectGoldenObjects[i].SetActive(true);
        }

        for (int i = 0; i < SelectSilverObjects.Count; i++)
        {
            SelectSilverObjects[i].SetActive(true);
        }

        //取数据
        foreach (var data in DataManager.GiftBagData.Objects)
        {
            if (data.GiftBagType == GiftBagType.BuyDiamondVIP)
            {
                _giftBagData_Diamond = data;
            }
            if (data.GiftBagType == GiftBagType.BuyGoldVIP)
            {
                _giftBagData_Gold = data;
            }
            if (data.GiftBagType == GiftBagType.BuySilverVIP)
            {
                _giftBagData_Silver = data;
            }
        }
        _curVipType = ProxyUser.Instance.RecLogin.UserInfo.VipType;
        // NoneVip and SilverVip both open the silver tab.
        if (_curVipType == VipType.NoneVip)
        {
            Invoke_SilverVIP();
        }
        else if (_curVipType == VipType.SilverVip)
        {
            Invoke_SilverVIP();
        }
        else if (_curVipType == VipType.GoldVip)
        {
            Invoke_GoldVIP();
        }
        else if (_curVipType == VipType.DiamondVip)
        {
            Invoke_DiamondVIP();
        }

        for (int i = 0; i < NameLbls.Count; i++)
        {
            // Each label's current text is the input to Common.GetNameByIp and is replaced by its
            // result.
            NameLbls[i].text = Common.GetNameByIp(NameLbls[i].text);
        }
        #endregion
    }

    public override void AddListener()
    {
        base.AddListener();

        // Paired with the release in ReleaseListener, so OnBuySuccess runs only while this HUD is
        // listening.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
    }

    /// <summary> 显示银VIP </summary>
    public void Invoke_SilverVIP()
    {
        // On the silver tab, the buy buttons appear only for players without VIP. The gold tab
        // shows them for none or silver, and the diamond tab for anything below diamond.
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
        {
            BtnRoot.SetActive(true);
        }
        else
        {
            BtnRoot.SetActive(false);
        }

        for (int i = 0; i < VipItems.Count; i++)
        {
            VipItems[i].Init(VipType.SilverVip);
        }
        for (int i = 0; i < SelectSilverObjects.Count; i++)
        {
            SelectSilverObjects[i].SetActive(true);
        }
        for (int i = 0; i < SelectGoldenObjects.Count; i++)
        {
            SelectGoldenObjects[i].SetActive(false);
        }
        for (int i = 0; i < SelectDiamondObjects.Count; i++)
        {
            SelectDiamondObjects[i].SetActive(false);
        }

        // Cell height is 28 for the silver and gold tabs and 23 for the diamond tab; repositionNow
        // makes the grid lay out again with that height.
        Grid.cellHeight = 28;
        Grid.repositionNow = true;

        _curGiftBagData = _giftBagData_Silver;

        _buyData = DataManager.GetBuyDataByID(_giftBagData_Silver.BuyId);

        _rewards = Common.GetRewardItemsByStr(_giftBagData_Silver.Reward);

        Title.text = string.Format("{0}特权", _curGiftBagData.Name);
        // Price is divided by 100 for display, so a Price of 1800 shows 仅需18元 and 1850 shows
        // 仅需18.5元.
        RmbCost.text = string.Format("仅需{0}元", _buyData.Price / 100.0f);
    }

    /// <summary> 显示黄金VIP </summary>
    public void Invoke_GoldVIP()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip || ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.SilverVip)
        {
            BtnRoot.SetActive(true);
        }
        else
        {
            BtnRoot.SetActive(false);
        }

        for (int i = 0; i < SelectSilverObjects.Count; i++)
        {
            SelectSilverObjects[i].SetActive(false);
        }
        for (int i = 0; i < SelectGoldenObjects.Count; i++)
        {
            SelectGoldenObjects[i].SetActive(true);
        }
        for (int i = 0; i < SelectDiamondObjects.Count; i++)
        {
            SelectDiamondObjects[i].SetActive(false);
        }

        for (int i = 0; i < VipItems.Count; i++)
        {
            VipItems[i].Init(VipType.GoldVip);
        }

        _curGiftBagData = _giftBagData_Gold;

        Grid.cellHeight = 28;
        Grid.repositionNow = true;

        _buyData = DataManager.GetBuyDataByID(_giftBagData_Gold.BuyId);

        _rewards = Common.GetRewardItemsByStr(_giftBagData_Gold.Reward);

        Title.text = string.Format("{0}特权", _curGiftBagData.Name);
        RmbCost.text = string.Format("仅需{0}元", _buyData.Price / 100.0f);
    }

    /// <summary> 显示钻石VIP </summary>
    public void Invoke_DiamondVIP()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType != VipType.DiamondVip)
        {
            BtnRoot.SetActive(true);
        }
        else
        {
            BtnRoot.SetActive(false);
        }

        for (int i = 0; i < SelectSilverObjects.Count; i++)
        {
            SelectSilverObjects[i].SetActive(false);
        }
        for (int i = 0; i < SelectGoldenObjects.Count; i++)
        {
            SelectGoldenObjects[i].SetActive(false);
        }
        for (int i = 0; i < SelectDiamondObjects.Count; i++)
        {
            SelectDiamondObjects[i].SetActive(true);
        }

        for (int i = 0; i < VipItems.Count; i++)
        {
            VipItems[i].Init(VipType.DiamondVip);
        }

        _curGiftBagData = _giftBagData_Diamond;

        Grid.cellHeight = 23;
        Grid.repositionNow = true;

        _buyData = DataManager.GetBuyDataByID(_giftBagData_Diamond.BuyId);

        _rewards = Common.GetRewardItemsByStr(_giftBagData_Diamond.Reward);
        
        Title.text = string.Format("{0}特权", _curGiftBagData.Name);
        RmbCost.text = string.Format("仅需{0}元", _buyData.Price / 100.0f);
    }

    /// <summary>打开VIP充值面板根据当前VIP等级进行显示</summary>
    public void Invoke_OpenVipGiftBagPanel()
    {
        VipType type = VipType.NoneVip;

        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
        {
            type = VipType.SilverVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.SilverVip)
        {
            type = VipType.GoldVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.GoldVip)
        {
            type = VipType.DiamondVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.DiamondVip)
        {
            type = VipType.NoneVip;
        }

        List<GiftBagData> datas = null;
        if (type == VipType.SilverVip)
        {
            datas = DataManager.GetGiftBagData(GiftBagType.BuySilverVIP, false, false);
        }
        else if (type == VipType.GoldVip)
        {
            datas = DataManager.GetGiftBagData(GiftBagType.BuyGoldVIP, false, false);
        }
        else if (type == VipType.DiamondVip)
        {
            datas = DataManager.GetGiftBagData(GiftBagType.BuyDiamondVIP, false, false);
        }
        else if (type == VipType.NoneVip)
        {
            HudTips.Instance.PlayTip("VIP等级已达上限");
        }
        
        // datas stays null at diamond, and an empty list also skips opening the buy HUD.
        if (datas != null && datas.Count != 0)
        {
            HudBuyGiftBag buyGiftBagHud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, false, null, false) as HudBuyGiftBag;
            if (buyGiftBagHud != null)
            {
                buyGiftBagHud.SetData(datas[0].Id, false, true);
            }
        }
    }

    /// <summary> 购买 </summary>
    public void Invoke_Buy()
    {
        // Tiers must be bought in order: a player without VIP can buy only silver, and a silver
        // player only gold. Gold and diamond players pass straight through to whatever tab is
        // shown. The tip's panel depth is raised by 10 before returning.
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip && _curGiftBagData != _giftBagData_Silver)
        {
            HudTips.Instance.PlayTip("请先购买白银VIP");
            HudTips.Instance.AddPanelDepth(10);
            return;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.SilverVip && _curGiftBagData != _giftBagData_Gold)
        {
            HudTips.Instance.PlayTip("请先购买黄金VIP");
            HudTips.Instance.AddPanelDepth(10);
            return;
        }

        // Rewards are handed to ProxyUser before the purchase starts, so its success handler can
        // read them.
        ProxyUser.Instance.RmbRewards = _rewards;

        _buying = true;
        // Success and failure go to ProxyUser's handlers. BuyItemOverCallback clears _buying
        // whatever the outcome.
        PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbFailed), BuyItemOverCallback);
    }

    public void BuyItemOverCallback(bool success)
    {
        _buying = false;
    }

    /// <summary>
    /// Acts only while a purchase started here is in flight. It sets AttachRewardPop and closes the
    /// HUD, then checks the first reward only. If that item's type is CharacterFlagment, it unlocks
    /// the card with the same id. For example, a first reward of (105, 1) gives id 105, and if item
    /// 105 is a character fragment, HandleUnlockCard receives 105.
    /// </summary>
    public void OnBuySuccess()
    {
        if (!_buying)
        {
            return;
        }

        GameRunningData.Instance.AttachRewardPop = true;
        HudManager.Instance.CloseHud(HudType, false);

        if (_rewards == null || _rewards.Count == 0)
        {
            return;
        }

        int id = (int)_rewards[0].x;

        NewItemData itemData = DataManager.NewItemData.GetObject(id);

        if (itemData.ItemType != (int)ItemType.CharacterFlagment)
        {
            return;
        }

        ProxyUser.Instance.HandleUnlockCard((byte)id);

        _buying = false;
    }
}
