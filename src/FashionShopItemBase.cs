/*
 * Drives one tile in the fashion shop grid for a weapon or skin. The owning FashionShopMiddlePanel
 * calls Init to set scales and role-name visibility, then SetData. SetData works out how the item
 * can be obtained, fills the embedded FashionItem, looks up the character card by the item's
 * CharacterId and refreshes the display. UpdateUI switches between the price and a status tip.
 * Invoke_Get opens the purchase HUD, and Invoke_Click jumps to the hero HUD's fashion page; for a
 * weapon that some skin replaces, it selects that skin instead.
 */
using UnityEngine;

using DG.Tweening;

public class FashionShopItemBase : MonoBehaviour
{
    public GameObject Root;
    public GameObject RoleNameRoot;
    public UILabel RoleNameLbl;
    public UI2DSprite RoleNameBg;

    [HideInInspector]
    public ItemType FashionType;
    public FashionItem FashionItem;
    private FashionData _fashionData;
    /// <summary>
    /// Card of the character that owns this fashion. It may be null, and then the role name label
    /// is left as it was.
    /// </summary>
    private CardData _cardData;

    public GameObject TipRoot;
    public UILabel TipLbl;
    public GameObject StringRoot;

    /// <summary>
    /// Computed once per SetData from the data and the item type, and UpdateUI branches on it.
    /// </summary>
    private GetFashionPathType _getFashionPathType;


    public FashionData FashionData
    {
        get
        {
            return _fashionData;
        }
    }

    protected FashionShopMiddlePanel _manager;

    /// <summary>
    /// Must run before SetData, because SetData reads _manager.Manager. rootScale scales the whole
    /// tile and hasGetRootScale scales the tip; the middle panel passes 1.2 for weapon tiles and 2
    /// for skin tiles.
    /// </summary>
    public virtual void Init(FashionShopMiddlePanel manager, float rootScale = 1, float btnScale = 0.7f, bool showRoleName = true, float hasGetRootScale = 0.56f)
    {
        _manager = manager;
        Root.transform.localScale = new Vector3(rootScale, rootScale, 1);
        RoleNameRoot.SetActive(showRoleName);
        TipRoot.transform.localScale = new Vector3(hasGetRootScale, hasGetRootScale, 1);
    }


    /// <summary>
    /// The fields are stored before UpdateUI runs last, so the refresh sees the new path type, item
    /// type and card.
    /// </summary>
    public virtual void SetData(FashionData data, ItemType itemType)
    {
        _getFashionPathType = FashionUtil.GetGetFashionPathType(data, itemType);

        _fashionData = data;
        FashionType = itemType;

        FashionItem.Init(_manager.Manager, data, 1.29f);
        FashionItem.SetData(data);

        // The character id is cast to int for the card table lookup; a miss leaves _cardData null.
        _cardData = DataManager.CardData.GetObject((int)_fashionData.CharacterId);


        UpdateUI();
    }



    public virtual void UpdateUI()
    {
        // Owned, equipped and set-bonus items show a tip label in place of the price.
        if (_getFashionPathType == GetFashionPathType.HasGet)
        {
            TipRoot.gameObject.SetActive(true);
            FashionItem.CostItemDisplayRoot.SetActive(false);
            TipLbl.text = FashionUtil.GetFashionPathTypeStr[_getFashionPathType];
        }
        else if (_getFashionPathType == GetFashionPathType.HasEquip)
        {
            TipRoot.gameObject.SetActive(true);
            FashionItem.CostItemDisplayRoot.SetActive(false);
            TipLbl.text = FashionUtil.GetFashionPathTypeStr[_getFashionPathType];
        }
        else if (_getFashionPathType == GetFashionPathType.ByTaoZhuang)
        {
            TipRoot.gameObject.SetActive(true);
            FashionItem.CostItemDisplayRoot.SetActive(false);
            TipLbl.text = FashionUtil.GetFashionPathTypeStr[_getFashionPathType];
        }
        else
        {
            // Any other path type shows the price. Only Weapon and Skin move it: weapons to y 7.8
            // and skins to y -34.5, while other types keep their previous position.
            TipRoot.gameObject.SetActive(false);
            FashionItem.CostItemDisplayRoot.SetActive(true);
            if (FashionType == ItemType.Weapon)
            {
                FashionItem.CostItemDisplayRoot.transform.localPosition = new Vector3(0.0f, 7.8f, 0.0f);
            }
            else if (FashionType == ItemType.Skin)
            {
                FashionItem.CostItemDisplayRoot.transform.localPosition = new Vector3(0.0f, -34.5f, 0.0f);
            }
        }


        UpdateRoleNameDisplay();
        // StringRoot is optional. It is shown for skins, hidden for weapons, and left as it is for
        // other types.
        if (StringRoot != null)
        {
            if (FashionType == ItemType.Weapon)
            {
                StringRoot.SetActive(false);
            }
            else if (FashionType == ItemType.Skin)
            {
                StringRoot.SetActive(true);
            }
        }
    }

    void UpdateRoleNameDisplay()
    {
        // With no card found, the role name label keeps its previous text.
        if (_cardData == null)
        {
            return;
        }


        RoleNameLbl.text = Common.GetNameByIp(_cardData.Name);
    }


    /// <summary>
    /// Passes this tile's data and type to the buy dialog, but only if OpenHud returns a
    /// HudBuyFashion.
    /// </summary>
    public virtual void Invoke_Get()
    {
        HudBuyFashion cs = HudManager.Instance.OpenHud(HudType.HudBuyFashion) as HudBuyFashion;
        if (cs != null)
        {
            cs.SetData(_fashionData, FashionType);
        }
    }



    public void Invoke_Click()
    {
        FashionData fashionData = _fashionData;
        // Page 2 is the weapon page and page 3 the skin page on the hero HUD. The same choice
        // later sets HudFashionShop.FashionShopToXiaKeItemType.
        int pageIndex = 2;


        if (FashionType == ItemType.Weapon)
        {
            bool haveFashion = false;//有没有时装替换这个武器
            int skinId = 0;
            // Scans every skin for the first one whose MoreWeaponId matches this weapon's Id,
            // skipping those with MoreWeaponId 0. On a match, the skin's data and page 3 are used,
            // so the hero HUD opens on that skin.
            foreach (SkinData skinData in DataManager.SkinData.Objects)
            {
                if (skinData.MoreWeaponId != 0)
                {
                    if (skinData.MoreWeaponId == _fashionData.Id)
                    {
                        haveFashion = true;
                        skinId = skinData.Id;
                        fashionData = skinData;
                        break;
                    }
                }

            }

            if (haveFashion)
            {
                pageIndex = 3;
            }
            else
            {
                pageIndex = 2;
            }
        }
        else if (FashionType == ItemType.Skin)
        {
            pageIndex = 3;
        }

        HudXiaKe hud = HudManager.Instance.OpenHud(HudType.HudXiaKe) as HudXiaKe;
        if (hud != null)
        {
            // Uses the card looked up in SetData, cast to byte.
            hud.SelectFirstCardItem((byte)_cardData.ID);
            hud.XiaKeGuidePanel.SetInitClickPanelIndex(pageIndex);
            hud.XiaKeFashionPanel.SetInitSelectFashionId(fashionData.Id);

            if (pageIndex ==2)
            {
                HudFashionShop.FashionShopToXiaKeItemType = ItemType.Weapon;
            }
            else if (pageIndex ==3)
            {
                HudFashionShop.FashionShopToXiaKeItemType = ItemType.Skin;
            }
            
        }
    }

}
