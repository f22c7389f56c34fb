/*
 * Shows a prompt for getting one more use of a daily VIP-limited action, such as refreshes,
 * resets, revives or challenge counts. Init sets the layout options. SetData then reads the user's
 * VIP tier, free uses and gold, and picks one of four paths: free, pay gold, pay real money, or
 * first buy a gold pack. UpdateUI fills the labels for that path. The left button carries out the
 * path through ProxyUser requests or the in-app purchase manager, and the right button opens the
 * gift bag for the next VIP tier. Listeners added by AddListener rebuild the panel through SetData
 * after an exchange succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VipBuyTipsPanel : MonoBehaviour
{
    private VipRefreshType _vipRefreshType;
    private VipType _curVipType;
    private VipType _nextVipType;
    /// <summary>
    /// Per-tier refresh settings for this refresh type. The current tier, and the next tier when
    /// there is one, are indexed directly, so both entries must exist.
    /// </summary>
    private Dictionary<VipType, VipRefreshData> _vipRefreshDatas;

    /// <summary>
    /// Gold price of one more use for this refresh type. Paid requests send it as the cost, while
    /// free uses send 0.
    /// </summary>
    private int _vipRefreshGoldCost;
    /// <summary>
    /// Free uses left for this refresh type, taken from UserInfo.ResetCount, and 0 when the type
    /// has no entry. A positive value makes the free path win over every cost path.
    /// </summary>
    private int _remindFreeCount;
    /// <summary>
    /// Next tier's gift bag price, stored in hundredths of the shown currency unit and divided by
    /// 100 for display.
    /// </summary>
    private float _nextCostRmb;

    /// <summary>
    /// Set when the action costs gold, the user has too little, and buying gold is allowed here.
    /// </summary>
    private System.Boolean _needBuyGold;
    /// <summary>
    /// Set when the tier's refresh data names a BuyId, which means the action is paid with real
    /// money through _needBuyRmbBuyData.
    /// </summary>
    private System.Boolean _needBuyRmb;
    private BuyData _needBuyRmbBuyData;

    /// <summary>
    /// Gold pack chosen to cover the shortfall, with its buy data in _buyData. ExchangeSuccess
    /// clears it after it records a purchase, so a second call does nothing.
    /// </summary>
    private GiftBagData _buyGoldGiftBagData;
    private bool _isFirstBuy;
    private BuyData _buyData;
    /// <summary>
    /// True while a purchase or paid request is in flight. OnBuySuccess reads it to decide whether
    /// to close the HUD.
    /// </summary>
    private System.Boolean _buying;

    /// <summary>
    /// Extra argument from the caller. For elite stage resets it is parsed as an integer.
    /// </summary>
    private string _param;

    private Callback _closeCallback;
    private Callback _buyItemCallbackSuccess;
    private Callback _buyRmbSuccessCallback;

    /// <summary>
    /// HUD this panel belongs to, used to close it or look it up.
    /// </summary>
    private HudType _hudType;

    private bool _canBuyGold;
    /// <summary>
    /// Decides whether the right button becomes a cancel button or is hidden when there is no next
    /// tier.
    /// </summary>
    private bool _haveCloseBtn;

    public int RemindFreeCount
    {
        get { return _remindFreeCount; }
        set { _remindFreeCount = value; }
    }

    public Callback CloseCallback
    {
        get { return _closeCallback; }
        set { _closeCallback = value; }
    }

    public GameObject AdvRoot;
    public UILabel NoEnoughDescriptLbl;
    public UILabel RemindBuyCountLbl;
    public UILabel RemindCountLbl;
    public UILabel VipFlagLbl;
    public GameObject NoFreeCost;
    public UILabel NoFreeCostLbl;
    public GameObject NoFreeCostRmb;
    public UILabel NoFreeCostRmbLbl;
    public GameObject BuyGoldRoot;
    public UILabel BuyGoldTips1;
    public UILabel BuyGoldTips2;
    public UILabel LeftBtnLbl;
    public GameObject DoubleByFirst;
    public GameObject RightBtn;
    public UILabel RightBtnLbl;
    public UILabel FreeCountBecomeVipLbl;
    public UILabel CostRmbToGetVipLbl;

    public UILabel OtherTipsLbl1;
    public UILabel OtherTipsLbl2;

    /// <summary>
    /// Call before SetData. It resets the purchase flags and hides AdvRoot, which SetData shows
    /// again only for non-VIP users.
    /// </summary>
    public void Init(HudType hudType,bool canBuyGold,bool haveCloseBtn)
    {
        _hudType = hudType;
        _needBuyGold = false;
        _needBuyRmb = false;
        _buying = false;
        _param = string.Empty;
        _canBuyGold = canBuyGold;
        _haveCloseBtn = haveCloseBtn;

        _buyGoldGiftBagData = null;

        if (AdvRoot != null)
        {
            AdvRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Adds the listener.
    /// </summary>
    public void AddListener()
    {
        // Each call adds the handlers again, so pair every call with ReleaseListener using the
        // same handlers.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyRmbSuccess);
    }

    /// <summary>
    /// Releases the listener.
    /// </summary>
    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyRmbSuccess);
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="vipRefreshType">Vip refresh type.</param>
    /// <param name="param">Parameter.</param>
    public void SetData(VipRefreshType vipRefreshType, string param = "", Callback closeCallback = null, Callback buyItemCallbackSuccess = null, Callback buyRmbSuccessCallback = null)
    {
        // Reads live user state on every call, so calling SetData again (as OnBuySuccess does)
        // recomputes the whole panel from the current tier, gold and free count.
        _curVipType = ProxyUser.Instance.RecLogin.UserInfo.VipType;
        _vipRefreshType = vipRefreshType;

        _remindFreeCount = 0;
        if (ProxyUser.Instance.RecLogin.UserInfo.ResetCount.ContainsKey((Int32)vipRefreshType))
        {
            _remindFreeCount = ProxyUser.Instance.RecLogin.UserInfo.ResetCount[(Int32)vipRefreshType];
        }

        _param = param;
        CloseCallback = closeCallback;
        _buyItemCallbackSuccess = buyItemCallbackSuccess;
        _buyRmbSuccessCallback = buyRmbSuccessCallback;

        _vipRefreshDatas = new Dictionary<VipType, VipRefreshData>();
        _vipRefreshDatas = DataManager.GetVipRefreshData(vipRefreshType);

        _vipRefreshGoldCost = ProxyUser.Instance.GetVipRefreshGoldCost(_vipRefreshType);

        _needBuyGold = false;
        _needBuyRmb = false;
        _nextVipType = VipType.NoneVip;

        // Non-VIP users see AdvRoot with the panel at the origin, and Silver is offered next. This
        // branch does not consult the free count, only gold or money.
        if (_curVipType == VipType.NoneVip)//如果当前非vip
        {
            if (AdvRoot != null)
            {   
                AdvRoot.SetActive(true);
                transform.localPosition = Vector3.zero;
            }
            _nextVipType = VipType.SilverVip;
            // Price comes from the buy data of the first Silver VIP gift bag, so that list must
            // have at least one entry.
            _nextCostRmb = DataManager.GetBuyDataByID(DataManager.GetGiftBagData((GiftBagType.BuySilverVIP), false, false)[0].BuyId).Price;
            // A BuyId of 0 in the tier's refresh data means the action is paid in gold; any other
            // id names a real-money purchase. For example, with gold 80, cost 100 and _canBuyGold
            // true, _needBuyGold becomes true. With _canBuyGold false, both flags stay false and
            // the plain gold cost is shown.
            if (_vipRefreshDatas[_curVipType].BuyId == 0)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Gold >= _vipRefreshGoldCost)
                {
                    _needBuyGold = false;
                }
                else
                {
                    if (_canBuyGold)
                    {
                        _needBuyGold = true;
                    }
                }
            }
            else
            {
                _needBuyRmbBuyData = DataManager.GetBuyDataByID(_vipRefreshDatas[_curVipType].BuyId);
                _needBuyRmb = true;
            }
        }
        else//如果是已经vip
        {
            // VIP users get the panel shifted 50 units down with AdvRoot hidden. Diamond has no
            // next tier here, so _nextVipType stays NoneVip.
            if (AdvRoot != null)
            {
                AdvRoot.SetActive(false);
                transform.localPosition = new Vector3(0, -50, 0);
            }
            if (_curVipType == VipType.SilverVip)
            {
                _nextVipType = VipType.GoldVip;
                _nextCostRmb = DataManager.GetBuyDataByID(DataManager.GetGiftBagData((GiftBagType.BuyGoldVIP), false, false)[0].BuyId).Price;
            }
            else if (_curVipType == VipType.GoldVip)
            {
                _nextVipType = VipType.DiamondVip;
                _nextCostRmb = DataManager.GetBuyDataByID(DataManager.GetGiftBagData((GiftBagType.BuyDiamondVIP), false, false)[0].BuyId).Price;
            }
            // A remaining free use skips all cost checks.
            if (_remindFreeCount > 0)
            {
                _needBuyGold = false;
            }
            else
            {
                if (_vipRefreshDatas[_curVipType].BuyId == 0)//0为金币购买
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Gold >= _vipRefreshGoldCost)//如果金币足够
                    {
                        _needBuyGold = false;
                    }
                    else
                    {
                        if (_canBuyGold)
                        {
                            _needBuyGold = true;
                        }
                    }
                }
                else
                {
                    _needBuyRmbBuyData = DataManager.GetBuyDataByID(_vipRefreshDatas[_curVipType].BuyId);
                    _needBuyRmb = true;
                }
            }
        }

        // Picks a gold pack. The loop walks the BuyGold gift bags and skips those with BuyId 0 or
        // no buy data. Each valid pack is stored as the loop goes, so if none gives enough gold
        // the last valid one stays. The first pack whose reward reaches the cost is kept and ends
        // the loop. For example, packs giving 60, 120 and 300 gold against a cost of 100 pick the
        // 120 pack.
        if (_needBuyGold)
        {
            List<GiftBagData> buyGoldGiftBagDatas = DataManager.GetGiftBagData((GiftBagType.BuyGold), false, false);

            // Passed by ref, so the call may change which list is walked.
            Common.ServerControlSomeGiftBags(ref buyGoldGiftBagDatas);

            for (Int32 i = 0; i < buyGoldGiftBagDatas.Count; i++)
            {
                if (buyGoldGiftBagDatas[i].BuyId == 0)
                {
                    continue;
                }

                BuyData buyGoldBuyData = DataManager.GetBuyDataByID(buyGoldGiftBagDatas[i].BuyId);
                if (buyGoldBuyData != null)
                {
                    _buyGoldGiftBagData = buyGoldGiftBagDatas[i];
                    _buyData = buyGoldBuyData;
                    // The y of the first reward vector is read as the gold amount.
                    if ((Int32)Common.GetRewardItemsByStr(buyGoldGiftBagDatas[i].Reward)[0].y >= _vipRefreshGoldCost)//如果金币足够
                    {
                        _buyGoldGiftBagData = buyGoldGiftBagDatas[i];
                        // First purchase means the pack's id is not among the user's bought gift
                        // bags.
                        _isFirstBuy = !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_buyGoldGiftBagData.Id);
                        _buyData = buyGoldBuyData;
                        break;
                    }                    
                }
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Relies on SetData having filled _vipRefreshDatas and the path flags.
    /// </summary>
    public void UpdateUI()
    {
        if (NoEnoughDescriptLbl != null)
        {
            NoEnoughDescriptLbl.text = _vipRefreshDatas[_curVipType].NoEnoughDescript.ToString();
        }

        if (RemindBuyCountLbl != null)
        {
            // Reads as "remaining free" plus the action word plus "count:".
            RemindBuyCountLbl.text = "剩余免费" + _vipRefreshDatas[_curVipType].OperateText + "次数:";
        }
        
        if (RemindCountLbl != null)
        {
            RemindCountLbl.text = _remindFreeCount.ToString();
        }

        UpdateLeftTips();

        UpdateRightTips();

        UpdateOtherTips();
    }

    /// <summary>
    /// Shows one of three left-button layouts, in the same priority Invoke_ClickLeftBtn uses: free
    /// use, direct gold or money cost, or buying a gold pack first.
    /// </summary>
    public void UpdateLeftTips()
    {
        if (_remindFreeCount > 0)
        {
            // Casting the tier to VipChineseType makes the enum name the shown tier text.
            VipFlagLbl.text = ((VipChineseType)_curVipType) + "特权";
            LeftBtnLbl.text = "免费" + _vipRefreshDatas[_curVipType].OperateText;
            VipFlagLbl.gameObject.SetActive(true);
            BuyGoldRoot.gameObject.SetActive(false);
            NoFreeCost.gameObject.SetActive(false);
            NoFreeCostRmb.gameObject.SetActive(false);
            if (DoubleByFirst != null)
            {
                DoubleByFirst.gameObject.SetActive(false);                
            }
        }
        else if (_needBuyGold == false)
        {
            if (_needBuyRmb == true)
            {
                // Price is in hundredths, so 600 shows as 花费6元.
                NoFreeCostRmbLbl.text = "花费" + (_needBuyRmbBuyData.Price / 100.0f) + "元";
                NoFreeCostRmb.gameObject.SetActive(true);
                NoFreeCost.gameObject.SetActive(false);
            }
            else
            {
                NoFreeCostLbl.text = _vipRefreshGoldCost.ToString();
                NoFreeCost.gameObject.SetActive(true);
                NoFreeCostRmb.gameObject.SetActive(false);
            }
            
            LeftBtnLbl.text = "立即" + _vipRefreshDatas[_curVipType].OperateText;
            VipFlagLbl.gameObject.SetActive(false);
            BuyGoldRoot.gameObject.SetActive(false);
            if (DoubleByFirst != null)
            {
                DoubleByFirst.gameObject.SetActive(false);
            }
        }
        else
        {
            LeftBtnLbl.text = "立即购买";
            // Shows the pack's price and the gold it gives, read as in SetData.
            BuyGoldTips1.text = (_buyData.Price / 100.0f) + "元购买";      
            BuyGoldTips2.text = ((Int32)Common.GetRewardItemsByStr(_buyGoldGiftBagData.Reward)[0].y).ToString();
            VipFlagLbl.gameObject.SetActive(false);
            BuyGoldRoot.gameObject.SetActive(true);
            NoFreeCost.gameObject.SetActive(false);
            NoFreeCostRmb.gameObject.SetActive(false);
            if (DoubleByFirst != null)
            {
                // The first-purchase badge shows only for packs flagged DoubleByFirst that the
                // user has never bought.
                DoubleByFirst.SetActive(_buyGoldGiftBagData.DoubleByFirst && _isFirstBuy);
            }
        }
    }

    /// <summary>
    /// With no next tier, the right button becomes a cancel button or is hidden, depending on
    /// _haveCloseBtn. Otherwise it names the next tier and shows that tier's daily free uses and
    /// price.
    /// </summary>
    public void UpdateRightTips()
    {
        RightBtn.gameObject.SetActive(true);
        if (_nextVipType == VipType.NoneVip)
        {
            if (_haveCloseBtn)
            {
                RightBtnLbl.text = "取消";
                FreeCountBecomeVipLbl.gameObject.SetActive(false);
                CostRmbToGetVipLbl.gameObject.SetActive(false);
            }
            else
            {
                FreeCountBecomeVipLbl.gameObject.SetActive(false);
                RightBtn.gameObject.SetActive(false);
            }
            return;
        }

        RightBtnLbl.text = ((VipChineseType)_nextVipType) + "";
        // Uses the next tier's refresh data, so _vipRefreshDatas must contain it.
        FreeCountBecomeVipLbl.text = "每日免费" + _vipRefreshDatas[_nextVipType].OperateText + _vipRefreshDatas[_nextVipType].AddCount + "次";
        // For example, 1299 becomes 12.99, rounds to 13 at one decimal and prints as 13.
        CostRmbToGetVipLbl.text = "花费" + Math.Round((_nextCostRmb / 100.0f), 1) + "元立即获得";

        FreeCountBecomeVipLbl.gameObject.SetActive(true);
        CostRmbToGetVipLbl.gameObject.SetActive(true);
    }

    /// <summary>
    /// Mirrors UpdateRightTips. With no next tier it closes the HUD and runs the close callback
    /// once, clearing it after use. Otherwise it opens the gift bag HUD for the first gift bag of
    /// the next tier.
    /// </summary>
    public void Invoke_ClickRightBtn()
    {
        if (_nextVipType == VipType.NoneVip)
        {
            if (_haveCloseBtn)
            {
                HudBase hud = HudManager.Instance.GetHud(_hudType);
                if (hud != null)
                {
                    hud.Invoke_Close();
                }
               
                if (CloseCallback != null)
                {
                    CloseCallback();
                    CloseCallback = null;
                }
            }
            return;
        }

        List<GiftBagData> giftBagDatas = null;
        if (_nextVipType == VipType.SilverVip)
        {
            giftBagDatas = DataManager.GetGiftBagData((GiftBagType.BuySilverVIP), false, false);
        }
        else if (_nextVipType == VipType.GoldVip)
        {
            giftBagDatas = DataManager.GetGiftBagData((GiftBagType.BuyGoldVIP), false, false);
        }
        else if (_nextVipType == VipType.DiamondVip)
        {
            giftBagDatas = DataManager.GetGiftBagData((GiftBagType.BuyDiamondVIP), false, false);
        }

        if (giftBagDatas != null && giftBagDatas.Count > 0)
        {
            HudBuyGiftBag hudBuyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true, null, true) as HudBuyGiftBag;
            // The last SetData flag is true only when the loaded scene is the Level scene.
            if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Level.ToString())//如果在关卡里买
            {
                hudBuyGiftBag.SetData(giftBagDatas[0].Id, false, true);
            }
            else
            {
                hudBuyGiftBag.SetData(giftBagDatas[0].Id, false, false);
            }
        }
    }

    /// <summary>
    /// Text uses NGUI color tags, where a bracketed hex code opens a color and [-] closes it. For
    /// example, 2 free uses out of 5 show as 2/5.
    /// </summary>
    public void UpdateOtherTips()
    {
        if (OtherTipsLbl1 == null)
        {
            return;
        }
        OtherTipsLbl1.text = "[623323]免费" + _vipRefreshDatas[_curVipType].OperateText + "次数 " + "[-]" + "[ef1e02]" + _remindFreeCount + "/" + _vipRefreshDatas[_curVipType].AddCount + "[-]";
        // RefreshTime is shown as an hour, as in H:00.
        OtherTipsLbl2.text = string.Format("[623323]每日凌晨[-]" + "[ef1e02]{0}:00[-][623323]自动刷新[-]", _vipRefreshDatas[_curVipType].RefreshTime);
    }

    /// <summary>
    /// Handles the left button click.
    /// </summary>
    public void Invoke_ClickLeftBtn()
    {
        // Follows the same priority as UpdateLeftTips. The free path sends each request with a
        // cost of 0, and the gold path sends _vipRefreshGoldCost. Those requests report back
        // through BuyItemCallbackSuccess or BuyItemCallbackFailed.
        if (_remindFreeCount > 0)
        {
            //附带参数购买VIP次数
            if (_vipRefreshType == VipRefreshType.TiLiRefresh)//体力
            {
                ProxyUser.Instance.ReqAddTiLi((Int32)Common.GetStaticData(StaticDataEnum.BUY_TI_LI_COUNT), false, 0, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.EliteBattleRefresh)//精英怪
            {
                // _param must hold an integer string here, or Int32.Parse throws.
                ProxyUser.Instance.ReqResetStageNum(Int32.Parse(_param), 0, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.ShopItemRefresh)//商品
            {
                ProxyUser.Instance.ReqResetSoldGiftBags(0, new List<GiftBagType>() {GiftBagType.ShopItem}, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.ShuangXiuRefresh)//双修次数
            {
                ProxyUser.Instance.ReqResetShuangXiuCnt(0, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.RealiveRefresh)//复活次数
            {
                Dictionary<Int32, Int32> needItemInfo = new Dictionary<Int32, Int32>();
                Dictionary<Int32, Int32> rewardItems = new Dictionary<Int32, Int32>();
                rewardItems.Add(11, 1);
                ProxyUser.Instance.ReqExchangeItem(needItemInfo, rewardItems, 1, false, BuyItemCallbackSuccess, BuyItemCallbackFailed, true);
            }
            else if (_vipRefreshType == VipRefreshType.JiFenShaiChallengeCount)//挑战次数
            {
                ProxyUser.Instance.BuyJiFenShaiChallengeCount(0, 1, BuyItemCallbackSuccess, BuyItemCallbackFailed);
                // This type closes the HUD right after sending the request, without waiting for
                // the reply.
                HudManager.Instance.CloseHud(_hudType);
            }
            else if (_vipRefreshType == VipRefreshType.JiFenShopItemRefresh)//积分商城商品
            {
                ProxyUser.Instance.ReqResetSoldGiftBags(0, new List<GiftBagType>() { GiftBagType.IntegralShopItem }, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
        }
        else if (_needBuyGold == false)
        {
            //附带参数购买
            if (_vipRefreshType == VipRefreshType.TiLiRefresh)//体力
            {
                ProxyUser.Instance.ReqAddTiLi((Int32)Common.GetStaticData(StaticDataEnum.BUY_TI_LI_COUNT), false, _vipRefreshGoldCost, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.EliteBattleRefresh)//精英怪
            {
                ProxyUser.Instance.ReqResetStageNum(Int32.Parse(_param), _vipRefreshGoldCost, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.ShopItemRefresh)//商品
            {
                ProxyUser.Instance.ReqResetSoldGiftBags(_vipRefreshGoldCost, new List<GiftBagType>() {GiftBagType.ShopItem}, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.ShuangXiuRefresh)//双修次数
            {
                ProxyUser.Instance.ReqResetShuangXiuCnt(_vipRefreshGoldCost, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.RealiveRefresh)//复活次数
            {
                // Revives are the only type that can cost real money on this path. With no money
                // buy data, or an id of 0, it exchanges gold; otherwise it stores the reward on
                // ProxyUser and starts an in-app purchase.
                _buying = true;
                if (_needBuyRmbBuyData == null || _needBuyRmbBuyData.Id == 0)
                {
                    Dictionary<Int32, Int32> needItemInfo = new Dictionary<Int32, Int32>();
                    needItemInfo.Add(1, _vipRefreshGoldCost);

                    Dictionary<Int32, Int32> rewardItems = new Dictionary<Int32, Int32>();
                    rewardItems.Add(11, 1);

                    ProxyUser.Instance.ReqExchangeItem(needItemInfo, rewardItems, 1, false, BuyItemCallbackSuccess, BuyItemCallbackFailed, true);
                }
                else
                {
                    List<Vector2> rmbRewards = new List<Vector2>();
                    rmbRewards.Add(new Vector2(11.0f, 1.0f));
                    // The reward is stored on ProxyUser before the purchase starts, and
                    // ProxyUser's BuyByRmbSuccess is passed as the success handler.
                    ProxyUser.Instance.RmbRewards = rmbRewards;
                    PGIAPManager.sharedInstance.BuyItemTrigger(_needBuyRmbBuyData.Id, ProxyUser.Instance.BuyByRmbSuccess, ProxyUser.Instance.BuyByRmbFailed, BuyItemOverCallback);
                }
            }
            else if (_vipRefreshType == VipRefreshType.JiFenShaiChallengeCount)//挑战次数
            {
                ProxyUser.Instance.BuyJiFenShaiChallengeCount(_vipRefreshGoldCost, 1, BuyItemCallbackSuccess, BuyItemCallbackFailed);
                HudManager.Instance.CloseHud(_hudType);
            }
            else if (_vipRefreshType == VipRefreshType.JiFenShopItemRefresh)//积分商城商品
            {
                ProxyUser.Instance.ReqResetSoldGiftBags(_vipRefreshGoldCost, new List<GiftBagType>() { GiftBagType.IntegralShopItem }, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
        }
        else
        {
            // Gold pack path: the reward list, discount, first-purchase double flag and
            // ExchangeSuccess are handed to ProxyUser before the purchase starts.
            // BuyItemOverCallback clears _buying when it ends.
            ProxyUser.Instance.RmbRewards = Common.GetRewardItemsByStr(_buyGoldGiftBagData.Reward);
            ProxyUser.Instance.RmbDiscount = _buyGoldGiftBagData.Discount;
            ProxyUser.Instance.RmbDoubleRate = _isFirstBuy && _buyGoldGiftBagData.DoubleByFirst;
            ProxyUser.Instance.RmbSuccessCallback = ExchangeSuccess;
            _buying = true;
            PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, ProxyUser.Instance.BuyByRmbSuccess, ProxyUser.Instance.BuyByRmbFailed, BuyItemOverCallback);
        }

    }

    /// <summary>
    /// Exchanges the success.
    /// </summary>
    private void ExchangeSuccess()
    {
        // Records a finished gold-pack purchase. Daily-limited packs are also reported as sold,
        // the pack is marked bought so later first-purchase checks fail, and its id is broadcast
        // to update shop displays.
        if (_buyGoldGiftBagData == null)
        {
            return;
        }

        if (_buyGoldGiftBagData.OnlyBuyOnceEveryDay)
        {
            ProxyUser.Instance.ReqRecordSoldGiftBags(_buyGoldGiftBagData.Id);
        }

        ProxyUser.Instance.SetHasBuyGiftBagId(_buyGoldGiftBagData.Id);
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _buyGoldGiftBagData.Id);
        _buyGoldGiftBagData = null;
    }

    /// <summary>
    /// Runs after a left-button request succeeds. For a free use it also calls ReqResetNum for this
    /// type. It then bumps a local usage count, closes the HUD when there is a close button, runs
    /// the caller's callback once, and sends analytics by type.
    /// </summary>
    public void BuyItemCallbackSuccess()
    {
        _buying = false;
        HudTips.Instance.PlayTip(_vipRefreshDatas[_curVipType].OperateText + "完成!");
        if (_remindFreeCount > 0)
        {
            ProxyUser.Instance.ReqResetNum(_vipRefreshType);
        }
        // The key is VipRefreshData plus the refresh type plus Count. The first success stores 1,
        // the next 2.
        int count = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.VipRefreshData.ToString() + _vipRefreshType + "Count", 0);
        count++;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.VipRefreshData.ToString() + _vipRefreshType + "Count", count);

        if (_haveCloseBtn)
        {
            HudManager.Instance.CloseHud(_hudType);
        }
        if (_buyItemCallbackSuccess != null)
        {
            _buyItemCallbackSuccess();
            _buyItemCallbackSuccess = null;
        }

        if (_vipRefreshType == VipRefreshType.ShopItemRefresh)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop_Refresh);
        }
        else if (_vipRefreshType == VipRefreshType.JiFenShopItemRefresh)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop2_Refresh);
        }
        else if (_vipRefreshType == VipRefreshType.JiFenShaiChallengeCount)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Times);
        }


        if (_vipRefreshType == VipRefreshType.ShuangXiuRefresh)//双修次数
        {
            // Gold-use events are logged only when the action cost gold.
            if (_vipRefreshGoldCost > 0)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Gold_Use, GoldUseChineseType.双修购买.ToString());
            }            
        }
        else if (_vipRefreshType == VipRefreshType.TiLiRefresh)//体力
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.BuyTiLi, 1);
            if (_vipRefreshGoldCost > 0)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Gold_Use, GoldUseChineseType.体力购买.ToString());
            }           
        }
    }
    /// <summary>
    /// Clears the in-flight flag whether the purchase succeeded or not.
    /// </summary>
    public void BuyItemOverCallback(bool success)
    {
        _buying = false;
    }

    public void BuyItemCallbackFailed(int errorResult)
    {
        _buying = false;
    }

    /// <summary>
    /// Handler for the exchange-success broadcast. If this panel had a purchase in flight it closes
    /// the HUD, except for revives. It then rebuilds the panel from current data with the same
    /// callbacks.
    /// </summary>
    public void OnBuySuccess()
    {
        if (_buying && _vipRefreshType != VipRefreshType.RealiveRefresh)
        {
            HudManager.Instance.CloseHud(_hudType);
        }
        _buying = false;
        SetData(_vipRefreshType, _param, CloseCallback, _buyItemCallbackSuccess,_buyRmbSuccessCallback);
    }
    /// <summary>
    /// Handler for the money-purchase broadcast. It runs the caller's callback at most once.
    /// </summary>
    public void OnBuyRmbSuccess()
    {
        if (_buyRmbSuccessCallback != null)
        {
            _buyRmbSuccessCallback();
            _buyRmbSuccessCallback = null;
        }
    }
}
