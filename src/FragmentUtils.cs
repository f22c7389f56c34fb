/*
 * Encodes fragment ids as base id times 100 plus a two-digit piece number, and keeps Fragment
 * records in GameStaticData's HeroFragments and WeaponFragments dictionaries keyed by base id.
 * AddFragment fetches or creates the record, lets it apply the fragment, then stores it back. The
 * getters create an unsaved empty record when none exists, so missing entries read as zero without
 * changing the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public class FragmentUtils {

    /*--------------------与碎片工具类相关的方法----------*/
    /// <summary>
    /// 通过英雄或者机甲Id的to碎片的Id
    /// </summary>
    /// <param name="heroID"></param>
    /// <returns></returns>
    public static int GetFragmentIDByHeroMechID(int heroID)
    {
        // Util.GetOriginalID's result becomes the base, with piece number 1; an original id of 123
        // gives 12301.
        return Util.GetOriginalID(heroID) * 100 + 1;
    }
    /// <summary>
    /// 获得碎片基础ID
    /// </summary>
    /// <param name="FragmentID"></param>
    /// <returns></returns>
    public static int GetFragmentBaseID(int FragmentID)
    {
        // Integer division drops the piece digits: 12301 gives 123.
        return FragmentID / 100;
    }
    /// <summary>
    /// 获得这是第几个碎片
    /// </summary>
    /// <param name="FragmentID"></param>
    /// <returns></returns>
    public static int GetWhichFragment(int FragmentID)
    {
        // Remainder keeps the last two digits: 12301 gives 1.
        return FragmentID % 100;
    }

    /// <summary>
    /// 按照有数据的碎片表格往具体碎片表格上增加碎片.
    /// </summary>
    /// <param name="FragmentID"></param>
    public static void AddFragment(Fragment_Type type,int FragmentID,int Amount)
    {
        int baseID = GetFragmentBaseID(FragmentID);
        switch (type)
        {
            case Fragment_Type.Hero:
                Fragment fragment;
                if (!GameStaticData.Instance.HeroFragments.TryGetValue(baseID, out fragment))
                {
                    fragment = new Fragment(Fragment_Type.Hero, baseID);
                }
                fragment.AddHeroFragment(FragmentID,Amount);
                // Remove then Add stores the record under its key whether it was already there or
                // newly made, since Add alone would throw on an existing key.
                GameStaticData.Instance.HeroFragments.Remove(baseID);
                GameStaticData.Instance.HeroFragments.Add(baseID,fragment);
                break;
            case Fragment_Type.Weapon:
                Fragment fragmentWeapon;
                if (!GameStaticData.Instance.WeaponFragments.TryGetValue(baseID, out fragmentWeapon))
                {
                    fragmentWeapon = new Fragment(Fragment_Type.Weapon, baseID);
                }
                fragmentWeapon.AddWeaponFragment(FragmentID);
                GameStaticData.Instance.WeaponFragments.Remove(baseID);
                GameStaticData.Instance.WeaponFragments.Add(baseID, fragmentWeapon);
                break;
            case Fragment_Type.Mech:
                Fragment fragmentMech;
                // Mech records are read from and written to HeroFragments, sharing its base-id
                // keys.
                if (!GameStaticData.Instance.HeroFragments.TryGetValue(baseID, out fragmentMech))
                {
                    fragmentMech = new Fragment(Fragment_Type.Mech, baseID);
                }
                fragmentMech.AddMechFragment(FragmentID, Amount);
                GameStaticData.Instance.HeroFragments.Remove(baseID);
                GameStaticData.Instance.HeroFragments.Add(baseID, fragmentMech);
                break;
        }
    }
    /// <summary>
    /// 获得神兵碎片存储状态
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int[] GetWeaponFragment(int id)
    {
        int baseId = Util.GetOriginalID(id);
        Fragment fragment;
        if (!GameStaticData.Instance.WeaponFragments.TryGetValue(baseId, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Weapon, baseId);
        }
        // Returns the stored array itself when a record exists, so changes to it reach the stored
        // record.
        return fragment.WeaponFragmentNum;
    }
    /// <summary>
    /// 获得英雄碎片Amount
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetHeroFragment(int id)
    {
        int baseId = Util.GetOriginalID(id);
        Fragment fragment;
        if (!GameStaticData.Instance.HeroFragments.TryGetValue(baseId, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Hero, baseId);
        }
        return fragment.HeroFragmentNum;
    }
    public static int GetMechFragment(int id)
    {
        int baseId = Util.GetOriginalID(id);
        Fragment fragment;
        if (!GameStaticData.Instance.HeroFragments.TryGetValue(baseId, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Mech, baseId);
        }
        return fragment.MechFragmentNum;
    }
}
