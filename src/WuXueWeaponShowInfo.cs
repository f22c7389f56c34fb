/*
 * Serializable pair of loot and pick weapon objects, plus a plain level reward item record.
 */
using UnityEngine;
using System;

[Serializable]
public class WuXueWeaponShowInfo
{
    public GameObject LootWeaponObj;
    public GameObject PickWeaponObj;
}

public class LevelRewardItemData
{
    public int ItemId;
    public int ItemNum;
    public bool FirstPass; 
}
