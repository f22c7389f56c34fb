/*
 * Top bar of the main HUD showing name, level, fighting power, VIP tier, currencies, stamina,
 * experience and month-card days, all read from ProxyUser's login record. Init primes the
 * experience slider with a level-to-experience table, and UpdateUI fills the labels and passes the
 * current experience to the slider. A delayed call re-evaluates the first-charge badge after each
 * refresh. While registered, the GET_MONTH_CARD broadcast refreshes only the month-card label. The
 * buttons open shop, stamina, player info, VIP gift, month card or settings HUDs.
 */
using Broadcast;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MainTopPanel : MonoBehaviour
{
    public UILabel PlayerName;
    public UILabel PlayerLv;
    public UILabel ZDL;
    public UILabel VipLv;
    public UILabel GoldNum;
    public UILabel SilverNum;
    public UILabel TiLiZhiLbl;
    public UISlider ExpSlider;
    public SliderProgress SliderProgress;
    public UI2DSprite VipSprite;
    public GameObject VipEffect;
    public UI2DSprite[] VipEffectSprites;
    public GameObject ShouChongRoot;
    public UILabel MonthCardRemindDays;
    /// <summary>
    /// IDs of gift bags marked DoubleByFirst, built on the first NeedShowShouChong and reused
    /// afterwards.
    /// </summary>
    List<int> _giftsData;
    List<int> _haveBuyGiftIds;

    public void Init(HudMain manager)
    {
        // Experience stays 0 when no login record exists yet.
        int exp = 0;
        if ( ProxyUser.Instance.RecLogin != null)
        {
            exp = ProxyUser.Instance.RecLogin.UserInfo.Exp;
        }
        // Maps each level row ID to its Exp value; Dictionary.Add throws if two rows share an ID.
        Dictionary<int, int> upLevelDatas = new Dictionary<int, int>();
        for(int i = 0; i < DataManager.UserLevelData.Objects.Count; i ++)
        {
            upLevelDatas.Add(DataManager.UserLevelData.Objects[i].ID, DataManager.UserLevelData.Objects[i].Exp);
        }
        SliderProgress.Init(exp, ExpSlider, null, null, string.Empty, upLevelDatas);
        // The badge starts shown and the VIP effect hidden until UpdateUI and NeedShowShouChong
        // decide.
        VipEffect.SetActive(false);
        ShouChongRoot.SetActive(true);
    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateMonthCardDisplay);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateMonthCardDisplay);
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }
        UpdateMonthCardDisplay();
        PlayerName.text = ProxyUser.Instance.NickName;
        PlayerLv.text = ProxyUser.Instance.RecLogin.UserInfo.Lv.ToString();
        float silverNum = ProxyUser.Instance.RecLogin.UserInfo.Silver;
        // Silver below 999999 is shown in full. Larger values are divided by 10000 and printed
        // with one decimal plus w; 1234567 gives 123 + 0.4567 = 123.4567, printed 123.5w.
        if (silverNum < 999999)
        {
            SilverNum.text = silverNum.ToString();
        }
        else
        {
            SilverNum.text = ((int)(silverNum / 10000f) + silverNum % 10000f / 10000f).ToString("0.0") + "w";
        }
        float goldNum = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        // Gold uses a lower threshold: 9999 and above is scaled the same way, so 25000 gives 2 +
        // 0.5, printed 2.5w.
        if (goldNum < 9999)
        {
            GoldNum.text = goldNum.ToString();
        }
        else
        {
            GoldNum.text = ((int)(goldNum / 10000f) + goldNum % 10000f / 10000f).ToString("0.0") + "w";
        }
        ZDL.text = Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, 
            ProxyUser.Instance.RecLogin.UserInfo.Defence,
            ProxyUser.Instance.RecLogin.UserInfo.Health).ToString();
        TiLiZhiLbl.text = ProxyUser.Instance.RecLogin.UserInfo.TiLi + "/" + Common.GetTiLiMaxValue();
        SliderProgress.Play(ProxyUser.Instance.RecLogin.UserInfo.Exp);
        // The sprite path ends in the enum name of the player's VipType.
        VipSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Vip/" + ProxyUser.Instance.RecLogin.UserInfo.VipType);
        // Tier value 0 hides the effect. Any other tier shows it and recolours each effect sprite
        // with Common.SetVipEffectColor.
        if ((int)ProxyUser.Instance.RecLogin.UserInfo.VipType == 0)
        {
            VipEffect.SetActive(false);
        }
        else
        {
            VipEffect.SetActive(true);
            foreach (UI2DSprite sprite in VipEffectSprites)
            {
                sprite.color = Common.SetVipEffectColor();
            }
        }
        // MonoBehaviour.Invoke finds NeedShowShouChong by name after 0.1 s, so renaming that
        // method silently stops the badge refresh.
        Invoke("NeedShowShouChong",0.1f);
    }

    /// <summary>
    /// Shared by both currency buttons: check the shop unlock, then open the shop on the tab passed
    /// in.
    /// </summary>
    void InvokeOpenHudBuyGemAndCoin(HudShopType type)
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }
        HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
        if (hud != null)
        {
            hud.SetData(type);
        }
    }

    public void Invoke_BuySilver()
    {   
        InvokeOpenHudBuyGemAndCoin(HudShopType.ZhaoCai);
    }
    public void Invoke_BuyGold()
    {
        InvokeOpenHudBuyGemAndCoin(HudShopType.ChongZhi);
    }
    public void Invoke_BuyTiLi()
    {
        HudBuyTips hud = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
        hud.SetData(VipRefreshType.TiLiRefresh, string.Empty);
    }
    public void Invoke_OpenHudPlayerInfo()
    {
        // An unset user id (-1) or a false IsReqName sends a registration request first, and
        // player info then opens in its callback.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() =>
            {
                HudManager.Instance.OpenHud(HudType.HudPlayerInfo);
            });
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudPlayerInfo);
        }
    }

    public void Invoke_OpenVipGiftBagPanel()
    {
        // Chooses the tier above the current one: tier 0 gives SilverVip, SilverVip gives GoldVip,
        // GoldVip gives DiamondVip, and DiamondVip gives NoneVip.
        VipType vipType = VipType.NoneVip;
        if ((int)ProxyUser.Instance.RecLogin.UserInfo.VipType == 0)
        {
            vipType = VipType.SilverVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.SilverVip)
        {
            vipType = VipType.GoldVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.GoldVip)
        {
            vipType = VipType.DiamondVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.DiamondVip)
        {
            vipType = VipType.NoneVip;
        }

        List<GiftBagData> giftbagData = null;
        if (vipType == VipType.SilverVip)
        {
            giftbagData = DataManager.GetGiftBagData(GiftBagType.BuySilverVIP);
        }
        else if (vipType == VipType.GoldVip)
        {
            giftbagData = DataManager.GetGiftBagData(GiftBagType.BuyGoldVIP);
        }
        else if (vipType == VipType.DiamondVip)
        {
            giftbagData = DataManager.GetGiftBagData(GiftBagType.BuyDiamondVIP);
        }
        else if (vipType == VipType.NoneVip)
        {
            // With no higher tier, the VIP detail HUD opens on its diamond page instead of a gift
            // bag.
            HudVipDetail hud = HudManager.Instance.OpenHud(HudType.HudVipDetail) as HudVipDetail;
            if (hud != null)
            {
                hud.Invoke_DiamondVIP();
            }
        }
        // Only the first gift bag of the chosen tier's list is offered. A null or empty list opens
        // nothing, which is also what happens on the NoneVip path.
        if (giftbagData != null && giftbagData.Count > 0)
        {
            HudBuyGiftBag hud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
            if (hud != null)
            {
                hud.SetData(giftbagData[0].Id, false, true);
            }
        }
    }

    public void NeedShowShouChong()
    {
        // A locked shop hides the badge outright.
        if(!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            ShouChongRoot.SetActive(false);
            return;
        }
        if(_giftsData == null)
        {
            _giftsData = new List<int>();
            foreach (GiftBagData g in DataManager.GiftBagData.Objects)
            {
                if (g.DoubleByFirst)
                {
                    _giftsData.Add(g.Id);
                }
            }
        }
        _haveBuyGiftIds = ProxyUser.Instance.GetHasBuyGiftBagIds();
        int count = 0;
        foreach (int id in _giftsData)
        {
            if (_haveBuyGiftIds.Contains(id))
            {
                count += 1;
            }
        }
        // The badge stays while any DoubleByFirst bag is unbought: 3 such bags with 2 bought shows
        // it, and 3 of 3 hides it. With no such bags the count is 0 of 0 and the badge is hidden.
        if (count != _giftsData.Count)
        {
            ShouChongRoot.SetActive(true);
        }
        else
        {
            ShouChongRoot.SetActive(false);
        }
    }

    public void Invoke_OpenMonthCardGiftBag()
    {
        HudBuyGiftBag hud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
        if (hud != null)
        {
            hud.SetData(25, false, false);
        }
    }

    public void UpdateMonthCardDisplay()
    {
        // The label is visible only when remind time is positive, but its text is refreshed either
        // way.
        MonthCardRemindDays.gameObject.SetActive(ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime>0);
        MonthCardRemindDays.text = ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime.ToString() + "天";
    }

    public void Invoke_OpenSystemSetting()
    {
        HudManager.Instance.OpenHud(HudType.HudSystemSetting);
    }
}
