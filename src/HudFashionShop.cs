/*
 * Hosts the fashion shop with a weapon tab and a skin tab. Init1 initialises both middle panels
 * and closes the preview. Init opens the weapon tab only when both panels are active, as they are
 * right after each panel's own Init. Switching tabs sets the tab buttons, shows one panel, hides
 * the other and calls SetData. SetData stores the current type, which the panels read for the coin
 * display, and refreshes that panel. Broadcast listeners refresh on coin changes and on gained
 * fashions.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;


public class HudFashionShop : HudBase
{
    /// <summary>
    /// Static, so it outlives this HUD. FashionShopItemBase.Invoke_Click sets it to the type of the
    /// page it opened in the hero HUD.
    /// </summary>
    public static ItemType FashionShopToXiaKeItemType = ItemType.None;

    ItemType _curFashionType;
    public ItemType CurFashionType
    {
        get
        {
            return _curFashionType;
        }
    }

    public FashionShopMiddlePanel FashionShopWeaponPanel;
    public FashionShopMiddlePanel FashionShopSkinPanel;
    public FashionPreviewPanel FashionPreviewPanel;
    /// <summary>
    /// Entry 0 is the weapon tab and entry 1 the skin tab, so at least two are needed.
    /// </summary>
    public List<MainButton> _tabBtns;
    

    public override void Init1()
    {
        base.Init1();

        FashionShopWeaponPanel.Init(this);
        FashionShopSkinPanel.Init(this);
        FashionPreviewPanel.ClosePanel();
    }

    public override void Init()
    {
        base.Init();
        if (FashionShopWeaponPanel.gameObject.activeSelf
            && FashionShopSkinPanel.gameObject.activeSelf)
        {
            OpenPanel(ItemType.Weapon);
        }
    }


    public void OpenPanel(ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            Invoke_WeaponPanel();
        }
        else if (itemType == ItemType.Skin)
        {
            Invole_SkinPanel();
        }
    }


    /// <summary>
    /// The type must be stored before the panel's SetData, because the panel's UpdateUI reads
    /// CurFashionType. The trailing UpdateUI refreshes the same panel a second time.
    /// </summary>
    public void SetData(ItemType itemType)
    {
        _curFashionType = itemType;
        if (_curFashionType == ItemType.Weapon)
        {
            FashionShopWeaponPanel.SetData(ItemType.Weapon);
        }
        if (_curFashionType == ItemType.Skin)
        {
            FashionShopSkinPanel.SetData(ItemType.Skin);
        }


        UpdateUI();
    }


    public override void AddListener()
    {
        base.AddListener();

        // Each listener added here has a matching release in ReleaseListener with the same key and
        // handler.
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GAIN_FASHION.ToString(), OnGainFashion);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_WEAPON_COIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SKIN_COIN.ToString(), UpdateUI);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GAIN_FASHION.ToString(), OnGainFashion);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_WEAPON_COIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SKIN_COIN.ToString(), UpdateUI);
    }


    public void UpdateUI()
    {
        if (_curFashionType == ItemType.Weapon)
        {
            FashionShopWeaponPanel.UpdateUI();
        }
        if (_curFashionType == ItemType.Skin)
        {
            FashionShopSkinPanel.UpdateUI();
        }
    }


    public void Invoke_WeaponPanel() {
        _tabBtns[0].Init(true);
        _tabBtns[1].Init(false);
        FashionShopSkinPanel.gameObject.SetActive(false);
        FashionShopWeaponPanel.gameObject.SetActive(true);
        SetData(ItemType.Weapon);
    }

    public void Invole_SkinPanel() {
        _tabBtns[0].Init(false);
        _tabBtns[1].Init(true);
        FashionShopSkinPanel.gameObject.SetActive(true);
        FashionShopWeaponPanel.gameObject.SetActive(false);
        SetData(ItemType.Skin);
    }

    /// <summary>
    /// Both panels are told, but only the active one redraws. Attack, defence and health are then
    /// requested again.
    /// </summary>
    public void OnGainFashion(int fashionId)
    {
        FashionShopWeaponPanel.OnGainFashion();
        FashionShopSkinPanel.OnGainFashion();
        ProxyUser.Instance.ReqAttackDefenceHealth();
    }


    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
