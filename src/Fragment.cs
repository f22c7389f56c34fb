/*
 * Holds one collection record keyed by a base id: a running count for hero or mech fragments, or
 * four collected-or-not slots for weapon fragments. Each Add method checks the record's type and
 * that the fragment id's base part matches, logging and ignoring the call otherwise.
 */
using UnityEngine;
using System;

[Serializable]
public class Fragment{
    //碎片类型
    public Fragment_Type Type;
    //碎片基础ID
    public int BaseID;
    //英雄机甲碎片数量
    public int HeroFragmentNum;
    /// <summary>
    /// Running total, raised only by AddMechFragment.
    /// </summary>
    public int MechFragmentNum;
    //神兵碎片数量
    public int[] WeaponFragmentNum;

    public Fragment(Fragment_Type type,int baseID)
    {
        Type = type;
        BaseID = baseID;
        HeroFragmentNum = 0;
        MechFragmentNum = 0;
        // Four slots, one per weapon piece; a slot holds 1 once that piece is collected.
        WeaponFragmentNum = new int[4];
        for (int i = 0; i < WeaponFragmentNum.Length; i++)
        {
            WeaponFragmentNum[i] = 0;
        }
    }
    public void AddWeaponFragment(int fragmentID)
    {
        if (Type.Equals(Fragment_Type.Weapon))
        {
            // The last two digits pick the piece, counted from 1; fragment 12303 has piece 3 and
            // lands at index 2.
            int GetWhichFragment = FragmentUtils.GetWhichFragment(fragmentID) - 1;
            if (GetWhichFragment > 3)
            {
                Debug.LogError("This is Error Weapon Fragment" + fragmentID);
                return;
            }

            int GetBaseID = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (GetBaseID != BaseID)
            {
                Debug.LogError("This is not this Weapon's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
                return;
            }
            // Sets a flag, not a count, so collecting the same piece twice still leaves 1.
            WeaponFragmentNum[GetWhichFragment] = 1;
        }
        else
        {
            Debug.LogError("This is not Weapon Fragment");
        }
    }
    public void AddHeroFragment(int fragmentID, int Amount)
    {
        if (Type.Equals(Fragment_Type.Hero))
        {
            int GetBaseID = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (GetBaseID != BaseID)
            {
                Debug.LogError("This is not this Hero's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
                return;
            }
            // Amount is added as given, with no range check.
            HeroFragmentNum += Amount;
        }
        else
        {
            Debug.LogError("This is not Hero Fragment");
        }
    }
    public void AddMechFragment(int fragmentID, int Amount)
    {
        if (Type.Equals(Fragment_Type.Mech))
        {
            int GetBaseID = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (GetBaseID != BaseID)
            {
                Debug.LogError("This is not this Hero's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
                return;
            }
            MechFragmentNum += Amount;
        }
        else
        {
            Debug.LogError("This is not Hero Fragment");
        }
    }
}
