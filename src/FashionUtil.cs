/*
 * Works out, for weapon and skin cosmetics, whether the logged-in user owns, wears or can still
 * obtain each item, and which colour-tagged label describes that. Ownership comes from the login
 * user info's owned and equipped collections; each character's default item from
 * DataManager.CharacterData. GetFashionEquipType feeds GetGetFashionPathType, which also reads the
 * activity flag. SetXianShiHuoDongOpen must run before that flag and the day count are read, since
 * both hold only what its last call stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class FashionUtil : MonoBehaviour
{
    /// <summary>
    /// True only while the server control data lists an activity of type "weaponskin"; written only
    /// by SetXianShiHuoDongOpen.
    /// </summary>
    private static bool _xianShiHuoDongOpen = false;
    /// <summary>
    /// Day count for that activity as computed by SetXianShiHuoDongOpen, 0 when no such activity
    /// was found.
    /// </summary>
    private static int _xianShiHuoDongTime = 0;

    /// <summary>
    /// Display text for each acquisition path; the bracketed hex codes open a colour and "[-]"
    /// closes it.
    /// </summary>
    public static Dictionary<GetFashionPathType, string> GetFashionPathTypeStr = new Dictionary<GetFashionPathType, string>()
    {
        {GetFashionPathType.ByHuoDong_NoOpen,"[e5c547]限时活动未开启[-]"},
        {GetFashionPathType.ByHuoDong_Open,"[e5c547]限时活动已开启[-]"},
        {GetFashionPathType.ByTaoZhuang,"[e5c547]购买时装获得[-]"},
        {GetFashionPathType.HasGet,"[5bd201]已拥有[-]"},
        {GetFashionPathType.HasEquip,"[5bd202]已装备[-]"},
        {GetFashionPathType.NoGet,"[ef1e02]未拥有[-]"},
    };

    /// <summary>
    /// Equipped map keyed by byte from the user info; item types other than Weapon and Skin get
    /// null.
    /// </summary>
    public static Dictionary<byte, int> GetEquipFashions(ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            return ProxyUser.Instance.RecLogin.UserInfo.EquipWeapons;
        }
        else if (itemType == ItemType.Skin)
        {
            return ProxyUser.Instance.RecLogin.UserInfo.EquipSkins;
        }
        return null;
    }
    /// <summary>
    /// Owned item ids from the user info; item types other than Weapon and Skin get null, which
    /// callers then call Contains on.
    /// </summary>
    public static List<int> GetFashions(ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            return ProxyUser.Instance.RecLogin.UserInfo.Weapons;
        }
        else if (itemType == ItemType.Skin)
        {
            return ProxyUser.Instance.RecLogin.UserInfo.Skins;
        }
        return null;
    }

    /// <summary>
    /// Reads the character table row, so characterId must exist there; other item types return 0.
    /// </summary>
    public static int GetDefaultFashionId(byte characterId, ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            return DataManager.CharacterData.GetObject(characterId).DefaultWeapon;
        }
        else if (itemType == ItemType.Skin)
        {
            return DataManager.CharacterData.GetObject(characterId).DefaultSkin;
        }
        return 0;
    }

    /// <summary>
    /// 是否时装神兵已拥有
    /// </summary>
    /// <param name="fashionData"></param>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public static bool HasThisFashion(FashionData fashionData, ItemType itemType)
    {
        // A null entry counts as owned.
        if (fashionData == null)
        {
            return true;
        }
        var fashions = GetFashions(itemType);
        if (fashions.Contains(fashionData.Id))
        {
            return true;
        }
        // A character's default item counts as owned even when it is absent from the owned list.
        if (GetDefaultFashionId(fashionData.CharacterId, itemType) == fashionData.Id)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得时装神兵状态
    /// </summary>
    /// <param name="fashionData"></param>
    /// <param name="itemtype"></param>
    /// <returns></returns>
    public static FashionEquipType GetFashionEquipType(FashionData fashionData, ItemType itemtype)
    {
        // Precedence is owned list first, then the character's default, else CanGet, so an owned
        // default takes the first branch.
        FashionEquipType fashionEquipType = FashionEquipType.CanGet;
        if (FashionUtil.GetFashions(itemtype).Contains(fashionData.Id))
        {
            if (ProxyUser.Instance.GetCurrectFashionId(fashionData.CharacterId, itemtype) == fashionData.Id)
            {
                fashionEquipType = FashionEquipType.HasEquip;
            }
            else
            {
                fashionEquipType = FashionEquipType.CanEquip;
            }
        }
        else if (FashionUtil.GetDefaultFashionId(fashionData.CharacterId, itemtype) == fashionData.Id)
        {
            // A current id of 0 means nothing else is selected, so the default counts as worn; for
            // example, default 501 with current 0 gives HasEquip.
            if (ProxyUser.Instance.GetCurrectFashionId(fashionData.CharacterId, itemtype) == fashionData.Id ||
            ProxyUser.Instance.GetCurrectFashionId(fashionData.CharacterId, itemtype) == 0)
            {
                fashionEquipType = FashionEquipType.HasEquip;
            }else{
                fashionEquipType = FashionEquipType.CanEquip;
            }
        }
        else
        {
            fashionEquipType = FashionEquipType.CanGet;
        }
        return fashionEquipType;
    }

    /// <summary>
    /// 限时活动是否开启
    /// </summary>
    public static bool XianShiHuoDongOpen
    {
        get
        {
            return _xianShiHuoDongOpen;
        }
    }

    /// <summary>
    /// 限时活动剩余天数
    /// </summary>
    public static int XianShiHuoDongTime
    {
        get
        {
            return _xianShiHuoDongTime;
        }
    }
    /// <summary>
    /// 限时活动是否开启
    /// </summary>
    public static void SetXianShiHuoDongOpen()
    {
        // Reset first so a stale true from an earlier call cannot outlive activities removed from
        // the server data.
        _xianShiHuoDongOpen = false;
        if (ProxyUser.Instance.RecServerControl == null)
        {
            _xianShiHuoDongOpen = false;
            return;
        }
        if (ProxyUser.Instance.RecServerControl.HuoDong == null || ProxyUser.Instance.RecServerControl.HuoDong.Count == 0)
        {
            _xianShiHuoDongOpen = false;
            return;
        }
        HuoDong huoDong = null;
        // The loop does not stop on a match, so with several "weaponskin" entries the last one
        // supplies the end time.
        for (int i = 0; i < ProxyUser.Instance.RecServerControl.HuoDong.Count; i++)
        {
            if (ProxyUser.Instance.RecServerControl.HuoDong[i].ActivityType == "weaponskin")
            {
                _xianShiHuoDongOpen = true;
                huoDong = ProxyUser.Instance.RecServerControl.HuoDong[i];
            }
        }

        // Cleared before the lookup so the count is 0 whenever no activity was found.
        _xianShiHuoDongTime = 0;
        if (huoDong != null)
        {
            string endTime = huoDong.EndTime;
            System.DateTime nowTime = ServerTime.Instance.GetTime(); //获取当前服务器时间  
            // EndTime is parsed with Convert.ToDateTime, so a string it cannot parse throws here.
            System.DateTime endDateTime = System.Convert.ToDateTime(endTime);
            System.TimeSpan tsnow = new System.TimeSpan(nowTime.Ticks); //转换为TimeSpan结构  
            System.TimeSpan tsend = new System.TimeSpan(endDateTime.Ticks); //转换为TimeSpan结构  
            System.TimeSpan tsout = tsnow.Subtract(tsend).Duration(); //计算当前和目标时间之间的时间间隔  
            // Whole days of the gap plus one; an end 3 days 5 hours after the server time gives 3
            // + 1 = 4.
            _xianShiHuoDongTime = tsout.Days + 1;
            if (_xianShiHuoDongTime < 0)
            {
                _xianShiHuoDongTime = 0;
            }
        }
    }

    /// <summary>
    /// Turns the equip state into the label key: items not yet obtained are split by FixedTimeGet
    /// (checked first) and GetBySkin, both compared against 1.
    /// </summary>
    public static GetFashionPathType GetGetFashionPathType(FashionData data, ItemType itemType, bool onlyShowHasGet = false)
    {
        GetFashionPathType getFashionPathType = GetFashionPathType.ByHuoDong_NoOpen;

        FashionEquipType fashionEquipType = FashionUtil.GetFashionEquipType(data, itemType);

        if (fashionEquipType == FashionEquipType.CanGet)
        {
            if (data.FixedTimeGet == 1)
            {
                if (FashionUtil.XianShiHuoDongOpen)
                {
                    getFashionPathType = GetFashionPathType.ByHuoDong_Open;
                }
                else
                {
                    getFashionPathType = GetFashionPathType.ByHuoDong_NoOpen;
                }
            }
            else if (data.GetBySkin == 1)
            {
                getFashionPathType = GetFashionPathType.ByTaoZhuang;
            }
            else
            {
                getFashionPathType = GetFashionPathType.NoGet;
            }
        }

        else if (fashionEquipType == FashionEquipType.CanEquip)
        {
            getFashionPathType = GetFashionPathType.HasGet;
        }

        else
        {
            getFashionPathType = GetFashionPathType.HasEquip;
        }
        // Lets callers show a worn item with the same label as an owned but unworn one.
        if (onlyShowHasGet && getFashionPathType == GetFashionPathType.HasEquip)
        {
            getFashionPathType = GetFashionPathType.HasGet;
        }
        return getFashionPathType;
    }

    /// <summary>
    /// Display noun for the four cosmetic and currency item types; any other type gets an empty
    /// string.
    /// </summary>
    public static string GetFashionName(ItemType itemType)
    {
        if (itemType == ItemType.Skin)
        {
            return "时装";
        }
        else if (itemType == ItemType.Weapon)
        {
            return "神兵";
        }else if(itemType == ItemType.SkinCoin)
        {
            return "时装币";
        }else if(itemType == ItemType.WeaponCoin)
        {
            return "神兵币";
        }
        return string.Empty;
    }

    /// <summary>
    /// Lists the character's default id first, then every table entry owned by the user and tied to
    /// this character, skipping ids already added. A missing character row returns an empty list;
    /// item types other than Weapon and Skin return null.
    /// </summary>
    public static List<int> GetThisCardFashions(byte characterId, ItemType itemType)
    {
        List<int> fashions = new List<int>();
        var cardNeedData = DataManager.CharacterData.GetObject(characterId);
        if (cardNeedData == null)
        {
            return fashions;
        }
        if (itemType == ItemType.Weapon)
        {
            fashions.Add(cardNeedData.DefaultWeapon);
            foreach (WeaponData item in DataManager.WeaponData.Objects)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Weapons.Contains(item.Id) && item.CharacterId == characterId && !fashions.Contains(item.Id))
                {
                    fashions.Add(item.Id);
                }
            }
            return fashions;
            
        }
        else if (itemType == ItemType.Skin)
        {
            fashions.Add(cardNeedData.DefaultSkin);
            foreach (SkinData item in DataManager.SkinData.Objects)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Skins.Contains(item.Id) && item.CharacterId == characterId && !fashions.Contains(item.Id))
                {
                    fashions.Add(item.Id);
                }
            }
            return fashions;
        }

        return null;
    }
}
