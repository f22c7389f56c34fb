/// <summary>
/// Holds one hero's row: display order, name, int quality, prefab and sound paths, three skill ids,
/// movement and roll tuning, life and armor, unlock and purchase prices in gold, gems and money,
/// display stats, fragment counts, a favorite weapon with its buff, talent texts, a skill parameter
/// and a prefab scale.
/// </summary>
public class HeroData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

	[CsvColumn]					//人物前端显示位置 此值从低到高
	public int DisplayIndex {get;set;}
	
    [CsvColumn]
    public string Name { get; set; }

    /// <summary>
    /// Quality is a plain int here, while EquipData stores its quality as QUALITY_EMUM.
    /// </summary>
    [CsvColumn]
    public int Quality { get; set; }

    [CsvColumn]
    public string PrefabHeadPath { get; set; }
    
	[CsvColumn]
    public string PrefabPath { get; set; }

    [CsvColumn]
    public string HurtSoundPath { get; set; }

    /// <summary>
    /// Three fixed skill columns, so a hero can reference at most three skill ids from this row.
    /// </summary>
    [CsvColumn]
    public int Skill1Id { get; set; }

    [CsvColumn]
    public int Skill2Id { get; set; }

    [CsvColumn]
    public int Skill3Id { get; set; }

    [CsvColumn]
    public string DieSoundPath { get; set; }

    /// <summary>
    /// Movement and roll values are floats, allowing fractional tuning such as a
    /// RollSpeedScaleCorrection below 1.
    /// </summary>
    [CsvColumn]
    public float MoveSpeed { get; set; }

    [CsvColumn]
    public float RollSpeedScaleCorrection { get; set; }

    [CsvColumn]
    public float RollCoolDown { get; set; }

    [CsvColumn]
    public int LifeMax { get; set; }

    /// <summary>
    /// Armor is a float, while DisplayArmor further down is an int, so the displayed and stored
    /// armor are separate columns that can differ.
    /// </summary>
    [CsvColumn]
    public float Armor { get; set; }

    [CsvColumn]
    public int UnlockLevel { get; set; }

    [CsvColumn]
    public int UnlockGold { get; set; }

    [CsvColumn]
    public int UnlockGems { get; set; }

    [CsvColumn]
    public int PriceGold { get; set; }

    [CsvColumn]
    public int PriceGem { get; set; }
	
	[CsvColumn]
	public int PriceMoney{get;set;}
	
    /// <summary>
    /// The Display values are ints kept apart from MoveSpeed, LifeMax and Armor; editing one column
    /// does not change its counterpart.
    /// </summary>
    [CsvColumn]
    public int DisplayHealth { get; set; }

    [CsvColumn]
    public int DisplaySpeed { get; set; }

    [CsvColumn]
    public int DisplayArmor { get; set; }

    [CsvColumn]
    public int DisplayOverall { get; set; }

    [CsvColumn]
    public int FragmentTotal { get; set; }

    [CsvColumn]
    public int FragmentExchangePrice { get; set; }

    [CsvColumn]
    public int FavoriteWeaponID { get; set; }

    /// <summary>
    /// WeaponBuff is a float stored next to FavoriteWeaponID, so each hero row names one favorite
    /// weapon and one buff value.
    /// </summary>
    [CsvColumn]
    public float WeaponBuff { get; set; }

    [CsvColumn]
    public string TalentName { get; set; }

    [CsvColumn]
    public string TalentText { get; set; }

    [CsvColumn]
    public float SkillParameter { get; set; }

    [CsvColumn]
    public float PrefabScale { get; set; }
}
