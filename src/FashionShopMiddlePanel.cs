/*
 * Builds and fills one tab of the fashion shop, either weapons or skins depending on the
 * inspector-set ItemType. Init loads every non-default entry of the matching data table and, on
 * its first call, instantiates one tile prefab per entry under ItemRoot. SetData records which
 * type to show. UpdateUI then shows the coin balance for the parent's current type, reorders the
 * entry list and binds each entry to the tile at the same index. OnGainFashion refreshes only
 * while the panel is active.
 */
using System.Collections.Generic;
using UnityEngine;

using Broadcast;


public class FashionShopMiddlePanel : MonoBehaviour
{
    List<FashionShopItemBase> _weaponItems;
    List<FashionShopItemBase> _skinItems;
    /// <summary>
    /// Rebuilt on each Init and reordered in place by UpdateUI, so after a refresh tile i shows
    /// entry i.
    /// </summary>
    List<FashionData> _allFashionDatas;

    public GameObject ItemRoot;

    /// <summary>
    /// _fashionType picks which tile list UpdateUI fills. ItemType, set in the inspector, picks
    /// which table Init loads.
    /// </summary>
    private ItemType _fashionType;
    public ItemType ItemType;
    public UILabel CoinNum;
    public UI2DSprite CoinSprite;
    public GameObject LampRoot;
    public UILabel LeftDays;

    HudFashionShop _manager;
    public HudFashionShop Manager
    {
        get
        {
            return _manager;
        }
    }

    /// <summary>
    /// Tiles are created only while the tile list is null, so the tile count stays at the entry
    /// count from the first Init.
    /// </summary>
    public void Init(HudFashionShop manager)
    {
        _manager = manager;
        gameObject.SetActive(true);


        if (ItemType == ItemType.Weapon)
        {
            _allFashionDatas = new List<FashionData>();
            foreach (WeaponData weaponData in DataManager.WeaponData.Objects)
            {
                // Entries with IsDefault 1 are left out of the shop.
                if (weaponData.IsDefault != 1)
                {
                    _allFashionDatas.Add(weaponData);
                }
            }

            if (_weaponItems == null)
            {
                _weaponItems = new List<FashionShopItemBase>();
                for (int i = 0; i < _allFashionDatas.Count; i++)
                {
                    FashionShopItemBase item = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/FashionShopItem") as GameObject).GetComponent<FashionShopItemBase>();
                    item.transform.parent = ItemRoot.transform;
                    // Weapons fill a two-row grid column by column: i/2 is the column at 123 per
                    // step and i%2 the row at -195. So i=5 lands at x 246, y -195.
                    item.transform.localPosition = new Vector3(i / 2 * 123 , i % 2 * -195, 0);
                    item.transform.localScale = new Vector3(1, 1, 1);

                    _weaponItems.Add(item);
                }
            }
        }

        if (ItemType == ItemType.Skin)
        {
            _allFashionDatas = new List<FashionData>();
            foreach (SkinData skinData in DataManager.SkinData.Objects)
            {
                if (skinData.IsDefault != 1)
                {
                    _allFashionDatas.Add(skinData);
                }
            }

            if (_skinItems == null)
            {
                _skinItems = new List<FashionShopItemBase>();
                for (int i = 0; i < _allFashionDatas.Count; i++)
                {
                    FashionShopItemBase item = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/FashionShopItem") as GameObject).GetComponent<FashionShopItemBase>();
                    item.transform.parent = ItemRoot.transform;
                    // Skins sit in one row, one tile every 210 along x: i=3 is x 630.
                    item.transform.localPosition = new Vector3(i * 210, 0, 0);
                    item.transform.localScale = new Vector3(1, 1, 1);

                    _skinItems.Add(item);
                }
            }

        }
    }


    public void SetData(ItemType fashionType)
    {
        _fashionType = fashionType;
        UpdateUI();
    }


    public void UpdateUI()
    {
        // The coin display follows the parent's CurFashionType, not this panel's _fashionType.
        if (_manager.CurFashionType == ItemType.Weapon)
        {
            CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin.ToString();
            CoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/WeaponCoin");

            if (LampRoot != null)
            {
                LampRoot.SetActive(false);
            }
        }

        if (_manager.CurFashionType == ItemType.Skin)
        {
            CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.SkinCoin.ToString();
            CoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/SkinCoin");

            if (LampRoot != null)
            {
                // LampRoot is optional. For skins it is shown while FashionUtil.XianShiHuoDongOpen
                // is true, with XianShiHuoDongTime in LeftDays.
                LampRoot.SetActive(FashionUtil.XianShiHuoDongOpen);
                LeftDays.text = FashionUtil.XianShiHuoDongTime.ToString();
            }
        }

        // With no entries, only the coin display changes.
        if (_allFashionDatas == null || _allFashionDatas.Count == 0)
        {
            return;
        }


        FashionData tempData = null;
        // First pass is an exchange sort by ascending Level: for each i, any later entry with a
        // lower level is swapped in. Levels 3,1,2 become 1,3,2 at i=0 and 1,2,3 at i=1.
        for (int i = 0; i < _allFashionDatas.Count; i++)
        {
            for (int j = i; j < _allFashionDatas.Count; j++)
            {
                if (_allFashionDatas[i].Level > _allFashionDatas[j].Level)
                {
                    tempData = _allFashionDatas[i];
                    _allFashionDatas[i] = _allFashionDatas[j];
                    _allFashionDatas[j] = tempData;
                }
            }
        }

        // The second pass moves items whose equip type is not CanGet by swapping them along the
        // tail. The resulting order depends on this exact swap pattern.
        for (int i = 0; i < _allFashionDatas.Count; i++)
        {
            for (int j = i; j < _allFashionDatas.Count; j++)
            {
                if (FashionUtil.GetFashionEquipType(_allFashionDatas[i], _manager.CurFashionType) != FashionEquipType.CanGet)
                {
                    tempData = _allFashionDatas[i];
                    _allFashionDatas[i] = _allFashionDatas[j];
                    _allFashionDatas[j] = tempData;
                }
            }
        }


        if (_fashionType == ItemType.Weapon)
        {
            // Binds entry i to tile i, calling Init before SetData so the tile has its manager.
            // _weaponItems must hold at least as many tiles as there are entries, which holds when
            // Init built them from the same list.
            for (int i = 0; i < _allFashionDatas.Count; i++)
            {
                if (i < _allFashionDatas.Count && _allFashionDatas[i] != null)
                {
                    _weaponItems[i].gameObject.SetActive(true);
                    _weaponItems[i].Init(this, 1.2f, 0.8f);
                    _weaponItems[i].SetData(_allFashionDatas[i], ItemType.Weapon);
                }
            }
        }


        if (_fashionType == ItemType.Skin)
        {
            for (int i = 0; i < _allFashionDatas.Count; i++)
            {
                if (i < _allFashionDatas.Count && _allFashionDatas[i] != null)
                {
                    _skinItems[i].gameObject.SetActive(true);
                    // Skin tiles use root scale 2, hide the role name and use tip scale 0.5.
                    _skinItems[i].Init(this, 2, 0.5f, false, 0.5f);
                    _skinItems[i].SetData(_allFashionDatas[i], ItemType.Skin);
                }
            }
        }
    }


    /// <summary>
    /// HudFashionShop calls this on both panels, and the activeSelf check lets only the visible tab
    /// redraw.
    /// </summary>
    public void OnGainFashion()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        UpdateUI();
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
