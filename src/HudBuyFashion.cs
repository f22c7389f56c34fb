/*
 * Shows a purchase dialog for one weapon or skin fashion. Init creates the FashionItem preview
 * once under ItemRoot. SetData stores the data and type, binds the preview and calls UpdataUI.
 * UpdataUI hides the info block for items that can't be gotten or come by skin, shows price and
 * balance in the matching coin, and switches between a buy button and a go-to button when funds
 * fall short. Invoke_Buy sends the gain request priced in weapon or skin coin and closes;
 * Invoke_GoTo closes and opens the weapon lottery or the event HUD.
 */
using System.Collections.Generic;
using UnityEngine;


public class HudBuyFashion : HudBase
{
    public GameObject ItemRoot;

    [HideInInspector]
    public FashionItem FashionItem;
    public UILabel Content;
    //消耗时装币
    public UI2DSprite HaveCoinSprite;
    public UI2DSprite CostCoinSprite;

    public UILabel CostNum;
    public UILabel HaveCoinNum;
    public UILabel NotEnoughTips;
    

    public GameObject BuyBtn;
    public GameObject GoToBtn;
    public GameObject InfoRoot;


    FashionData _fashionData;
    private ItemType _fashionType;

    /// <summary>
    /// The preview is created only once and reused on later calls; SetData needs it to exist.
    /// </summary>
    public override void Init()
    {
        if (FashionItem == null)
        {
            FashionItem = Instantiate(Resources.Load(ResourceType.Hud.ToString() + "/Items/FashionItem") as GameObject).GetComponent<FashionItem>();
            FashionItem.transform.parent = ItemRoot.transform;
            FashionItem.transform.localPosition = Vector3.zero;
            FashionItem.transform.localScale = new Vector3(0.89f, 0.89f, 0.89f);
        }
    }



    public void SetData(FashionData data, ItemType itemType)
    {
        _fashionData = data;
        _fashionType = itemType;

        FashionItem.Init(this, _fashionData, 1.4f);
        FashionItem.SetData(_fashionData);

        UpdataUI();
    }


    public void UpdataUI()
    {
        // The preview's own price is hidden because this dialog shows the cost in CostNum.
        FashionItem.CostItemDisplayRoot.SetActive(false);

        // The info block shows only when the item can be gotten and GetBySkin is not 1.
        if (FashionUtil.GetFashionEquipType(_fashionData, _fashionType) != FashionEquipType.CanGet || _fashionData.GetBySkin == 1)
        {
            InfoRoot.SetActive(false);
        }
        else
        {
            InfoRoot.SetActive(true);
        }

        int needMoney = 0;
        int haveMoney = 0;

        // needMoney is CostThisCoin for both types; only the balance and coin icon differ. For any
        // other type, both stay 0, so the buy button shows.
        if (_fashionType == ItemType.Weapon)
        {
            needMoney = _fashionData.CostThisCoin;
            haveMoney = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin;

            HaveCoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/WeaponCoin");
            CostCoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/WeaponCoin");
        }

        if (_fashionType == ItemType.Skin)
        {
            needMoney = _fashionData.CostThisCoin;
            haveMoney = ProxyUser.Instance.RecLogin.UserInfo.SkinCoin;

            HaveCoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/SkinCoin");
            CostCoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/SkinCoin");
        }

        CostNum.text = needMoney.ToString();
        HaveCoinNum.text = haveMoney.ToString();
        Content.text = _fashionData.Describe;

        // An equal balance counts as enough: holding 100 against a cost of 100 shows the buy
        // button.
        if (haveMoney >= needMoney)
        {
            NotEnoughTips.gameObject.SetActive(false);
            BuyBtn.SetActive(true);
            GoToBtn.SetActive(false);
        }
        else
        {
            NotEnoughTips.gameObject.SetActive(true);

            // The shortage tip is set per type; any other type keeps the previous text.
            if (_fashionType == ItemType.Weapon)
            {
                NotEnoughTips.text = "神兵币不足通过抽奖获取";
            }
            else if (_fashionType == ItemType.Skin)
            {
                NotEnoughTips.text = "时装币不足通过活动获取";
            }

            BuyBtn.SetActive(false);
            GoToBtn.SetActive(true);
        }
    }


    public void Invoke_Buy()
    {
        // Currency defaults to weapon coin and becomes skin coin only for skins.
        ItemType equipType = ItemType.WeaponCoin;
        if (_fashionType == ItemType.Weapon)
        {
            equipType = ItemType.WeaponCoin;
        }
        else if (_fashionType == ItemType.Skin)
        {
            equipType = ItemType.SkinCoin;
        }


        // The request is sent and the dialog closes right away; no result is handled here.
        ProxyUser.Instance.ReqGainFashion(_fashionData.Id, equipType, _fashionData.CostThisCoin, _fashionType, true);
        HudManager.Instance.CloseHud(HudType);
    }


    public void Invoke_GoTo()
    {
        // Closes this dialog first, then opens the place to earn the coin: a refreshed weapon
        // lottery for weapons, or the event HUD's ChongZhi panel for skins.
        if (_fashionType == ItemType.Weapon)
        {
            HudManager.Instance.CloseHud(HudType);
            List<GiftBagData> giftBagDatas = ProxyUser.Instance.HandleRefreshWeaponLottery();
            ProxyUser.Instance.OpenHudLotteryByWeaponAndRefresh(giftBagDatas);
        }
        else if (_fashionType == ItemType.Skin)
        {
            HudManager.Instance.CloseHud(HudType);
            HudHuoDong hud = HudManager.Instance.OpenHud(HudType.HudHuoDong) as HudHuoDong;
            if (hud != null)
            {
                hud.OpenPanel(HuoDongType.ChongZhi);
            }
        }
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
