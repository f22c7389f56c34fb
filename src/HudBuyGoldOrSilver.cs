/*
 * Shown when Silver or Jinzhuan runs short. SetData searches the server-filtered gift bags of the
 * matching BuySilver or BuyGold type for one that rewards the item. UpdateUI shows the bag's
 * price, reward count and first-buy doubling, and Invoke_Get buys it by in-app purchase or, for
 * Silver, with Jinzhuan. Both purchase paths pass ExchangeSuccess as the success callback to
 * record the bag. Any EXCHANGE_ITEM_SUCCESS broadcast closes the HUD, and Invoke_Shop redirects to
 * the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 白银或金砖不足时弹出提示框
/// </summary>
public class HudBuyGoldOrSilver : HudBase
{
    public UILabel DescriptLbl;
    public UILabel SwapLbl;
    public UI2DSprite GetItemSprite;
    public UILabel GetItemNumLbl;
    public UILabel GetMoreLbl;
    public GameObject DoubleByFirst;
    private int _itemId;
    private int _needNum;
    private NewItemData _itemData;
    private string _itemNum;
    private GiftBagData _giftBagData;
    private BuyData _buyData;
    private bool _rmbCost;
    List<Vector2> _rewards;
    private bool _isFirstBuy;
    private SystemType _sysType;

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="itemId">道具ID</param>
    /// <param name="needNum">需要的数目</param>
    public void SetData(int itemId, int needNum, SystemType systype = 0)
    {
        _itemId = itemId;
        _needNum = needNum;
        _sysType = systype;
        _itemData = DataManager.NewItemData.GetObject(itemId) as NewItemData;
        // An unknown item id stops here, before any bag is searched.
        if (_itemData == null)
        {
            return;
        }

        _giftBagData = null;
        GiftBagType giftBagType = GiftBagType.None;
        if (_itemData.ItemType == BuyProductType.Silver)
        {
            giftBagType = GiftBagType.BuySilver;
        }
        else if (_itemData.ItemType == BuyProductType.Jinzhuan)
        {
            giftBagType = GiftBagType.BuyGold;
        }

        bool hasFind = false;

        List<GiftBagData> list = DataManager.GiftBagData.Objects;
        //协议服务器控制是否屏蔽礼包
        Common.ServerControlSomeGiftBags(ref list);

        // Every bag of the right type that rewards the item becomes the current choice, and the
        // search stops at the first whose count covers needNum. E.g. with bags rewarding 500 and
        // then 2000, needNum 1000 picks the 2000 bag, and needNum 5000 keeps the last match, also
        // 2000. Items that are neither Silver nor Jinzhuan search for GiftBagType.None.
        foreach (var item in list)
        {
            if (hasFind == true)
            {
                break;
            }

            if (item.GiftBagType == giftBagType)
            {
                List<Vector2> rewards = Common.GetRewardItemsByStr(item.Reward);
                for (int i = 0; i < rewards.Count; i++)
                {
                    if ((int)rewards[i].x == _itemId)
                    {
                        _giftBagData = item;
                        _rewards = rewards;
                        if (rewards[i].y >= _needNum)//数目大于当前需求
                        {
                            hasFind = true;
                            break;
                        }
                    }
                }
            }
        }

        if (_giftBagData == null)
        {
            return;
        }

        // A bag counts as a first buy when its id is missing from ProxyUser's bought-bag ids;
        // combined with DoubleByFirst, this enables doubling in UpdateUI and Invoke_Get.
        _isFirstBuy = !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_giftBagData.Id);
        _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
        if (string.IsNullOrEmpty(_buyData.PayCode) || _buyData.PayCode == "0")
        {
            _rmbCost = false;
        }
        else
        {
            _rmbCost = true;
        }


        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_itemData == null || _giftBagData == null || _buyData == null)
        {
            return;
        }

        DescriptLbl.text = string.Format("当前所需{0}不足", _itemData.Name);

        if (_rmbCost == true)
        {
            // Price is divided by 100 for display; e.g. 600 shows as 6.
            SwapLbl.text = (_buyData.Price / 100.0f).ToString() + "元购买";
        }
        else
        {
            SwapLbl.text = _buyData.GoldCost.ToString() + "金砖兑换";
        }
        GetItemSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Goods/" + _itemData.IconName);
        GetItemNumLbl.text = _rewards[0].y.ToString();
        GetMoreLbl.text = "购买更多" + _itemData.Name;
        //如果是首次双倍包含了
        DoubleByFirst.SetActive(_giftBagData.DoubleByFirst && _isFirstBuy);
    }

    public void Invoke_Get()
    {
        if (HudManager.Instance.OpeningHuds.ContainsKey(HudType) ||
                  HudManager.Instance.ClosingHuds.ContainsKey(HudType))
        {
            return;
        }

        // The in-app path hands ProxyUser the rewards, the bag discount, first-buy doubling and
        // ExchangeSuccess before triggering the purchase.
        if (_rmbCost == true)
        {
            ProxyUser.Instance.RmbRewards = _rewards;//新增礼包奖励

            ProxyUser.Instance.RmbDiscount = _giftBagData.Discount;
            ProxyUser.Instance.RmbDoubleRate = _isFirstBuy && _giftBagData.DoubleByFirst;
            ProxyUser.Instance.RmbSuccessCallback = ExchangeSuccess;

            PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id,
                                                      new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbSuccess),
                                                      new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbFailed));
        }
        else
        {
            //当前道具用金砖兑换
            if (_rmbCost == false)
            {
                //白银或金砖
                if (_itemData.ItemType == BuyProductType.Silver)
                {
                    //判断金砖是否足够
                    if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _buyData.GoldCost)
                    {
                        //金砖不足
                        SetData(BuyProductType.Jinzhuan, _buyData.GoldCost);
                    }
                    else
                    {
                        //UserInfo
                        Dictionary<int, int> costDic = new Dictionary<int, int>();
                        // Reached only for a Silver bag when Jinzhuan covers GoldCost. Short
                        // Jinzhuan instead reloads this HUD via SetData for Jinzhuan with GoldCost
                        // as the needed amount.
                        costDic.Add(BuyProductType.Jinzhuan, _buyData.GoldCost);//花费
                        //Reward
                        Dictionary<int, int> getDic = new Dictionary<int, int>();

                        // Reward ids must be distinct for Dictionary.Add.
                        for (int i = 0; i < _rewards.Count; i++)
                        {
                            getDic.Add((int)_rewards[i].x, (int)_rewards[i].y);
                        }

                        // The discount and first-buy doubling travel with the request, and
                        // ExchangeSuccess runs on success.
                        ProxyUser.Instance.ReqExchangeItem(costDic, getDic,
                                                           _giftBagData.Discount, _isFirstBuy && _giftBagData.DoubleByFirst,
                                                           ExchangeSuccess, null, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 兑换成功
    /// </summary>
    private void ExchangeSuccess()
    {
        if (_giftBagData == null)
        {
            return;
        }

        // Bags limited to one purchase a day are also passed to ReqRecordSoldGiftBags, before
        // being marked bought locally and the shop display is refreshed.
        if (_giftBagData.OnlyBuyOnceEveryDay)
        {
            ProxyUser.Instance.ReqRecordSoldGiftBags(_giftBagData.Id);
        }

        ProxyUser.Instance.SetHasBuyGiftBagId(_giftBagData.Id);

        //更新商城界面
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _giftBagData.Id);
    }

    /// <summary>
    /// A locked shop only shows a tip. Otherwise it uses the ChongZhi tab, or ZhaoCai for Silver,
    /// and reuses an open HudShop. Only a newly opened shop also opens the former HUD for _sysType,
    /// and both this HUD and HudLottery then close.
    /// </summary>
    public void Invoke_Shop()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }

        HudShopType shopType = HudShopType.ChongZhi;
        if (_itemData != null && _itemData.ItemType == BuyProductType.Silver)
        {
            shopType = HudShopType.ZhaoCai;
        }

        HudBase hud = HudManager.Instance.GetHud(HudType.HudShop);
        if (hud != null)
        {
            (hud as HudShop).SetData(shopType);
        }
        else
        {
            HudShop ptr = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
            if (ptr != null)
            {
                //添加前置界面
                Common.OpenFormerHudBySystemType(_sysType);
                ptr.SetData(shopType);
            }
        }
        //打开商城的时候，关闭充值金砖和获取金砖/白银
        HudManager.Instance.CloseHud(HudType);
        HudManager.Instance.CloseHud(HudType.HudLottery);//关闭抽卡界面
    }

    /// <summary>
    /// Closes on any exchange success broadcast, not only one started here.
    /// </summary>
    public void OnBuySuccess()
    {
        HudManager.Instance.CloseHud(HudType);
    }
}
