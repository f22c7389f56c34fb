/// <summary>
/// Holds one mech record as plain auto-implemented properties, each marked with the CsvColumn
/// attribute, on top of DataBase. It carries identity and ordering numbers, prefab and sound path
/// strings, combat values, three prices, display values, fragment counts, talent strings and two
/// further integer ids. No member computes or checks anything, so each value reads back exactly as
/// it was set.
/// </summary>
public class MechData : DataBase
{
    /// <summary>
    /// Leaves every property at its default until a setter runs: 0 for the ints, 0f for the floats
    /// and null for the strings.
    /// </summary>
    public MechData()
    {
    }

    /// <summary>
    /// Id and DisplayIndex are separate ints, and nothing in this class keeps them in step or
    /// unique.
    /// </summary>
    [CsvColumn]
    public int Id
    {
        get;
        set;
    }
    [CsvColumn]
    public int DisplayIndex
    {
        get;
        set;
    }

    [CsvColumn]
    public string Name
    {
        get;
        set;
    }

    [CsvColumn]
    public int Quality
    {
        get;
        set;
    }

    [CsvColumn]
    public string PrefabHeadPath
    {
        get;
        set;
    }

    [CsvColumn]
    public string PrefabPath
    {
        get;
        set;
    }
    [CsvColumn]
    public string ChangeSoundPath
    {
        get;
        set;
    }
    [CsvColumn]
    public string MoveSoundPath
    {
        get;
        set;
    }
    [CsvColumn]
    public string HurtSoundPath
    {
        get;
        set;
    }
    [CsvColumn]
    public string DieSoundPath
    {
        get;
        set;
    }
    [CsvColumn]
    public string AlarmSoundPath
    {
        get;
        set;
    }
    [CsvColumn]
    public string DieSprintSoundPath
    {
        get;
        set;
    }
    /// <summary>
    /// MoveSpeed, CoolDown, ExistTime and Armor are floats while LifeMax is an int, and no range is
    /// enforced, so zero or negative values are kept as given.
    /// </summary>
    [CsvColumn]
    public float MoveSpeed
    {
        get;
        set;
    }

    [CsvColumn]
    public float CoolDown
    {
        get;
        set;
    }

    [CsvColumn]
    public float ExistTime
    {
        get;
        set;
    }

    [CsvColumn]
    public int LifeMax
    {
        get;
        set;
    }

    [CsvColumn]
    public float Armor
    {
        get;
        set;
    }

    /// <summary>
    /// The three prices are independent ints, and this class neither picks which one applies nor
    /// rejects zero.
    /// </summary>
    [CsvColumn]
    public int PriceGold
    {
        get;
        set;
    }

    [CsvColumn]
    public int PriceGem
    {
        get;
        set;
    }

    [CsvColumn]
    public int PriceMoney
    {
        get;
        set;
    }

    [CsvColumn]
    public int DisplayAttack
    {
        get;
        set;
    }

    [CsvColumn]
    public int DisplayFireRate
    {
        get;
        set;
    }

    [CsvColumn]
    public int DisplaySpeed
    {
        get;
        set;
    }

    /// <summary>
    /// DisplayTime is a float while the other Display values are ints.
    /// </summary>
    [CsvColumn]
    public float DisplayTime
    {
        get;
        set;
    }

    [CsvColumn]
    public int DisplayOverall
    {
        get;
        set;
    }

    [CsvColumn]
    public int FragmentTotal
    {
        get;
        set;
    }
    [CsvColumn]
    public int FragmentExchangePrice
    {
        get;
        set;
    }

    [CsvColumn]
    public string TalentName
    {
        get;
        set;
    }

    [CsvColumn]
    public string TalentName2
    {
        get;
        set;
    }

    [CsvColumn]
    public string TalentText
    {
        get;
        set;
    }

    [CsvColumn]
    public int SkillParameter
    {
        get;
        set;
    }

	/// <summary>
	/// An unset PrefabScale reads as 0f, not 1.
	/// </summary>
	[CsvColumn]
	public float PrefabScale
	{
		get;
		set;
	}
	
	[CsvColumn]
    public int FireGunId
    {
        get;
        set;
    }
    
    [CsvColumn]
    public int MainBatteryId
    {
        get;
        set;
    }
}
