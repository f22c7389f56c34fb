/// <summary>
/// Has no Id; a row keys on LevelId with a Score, gold and gem amounts, and three fragment loots
/// for hero, weapon and mech, each an id, an amount and a float probability.
/// </summary>
public class LevelRewardData : DataBase
{
	[CsvColumn]
	public int LevelId{get;set;}
	
	[CsvColumn]
	public int Score{get;set;}
	
	[CsvColumn]
	public int Gold{get;set;}
	
	[CsvColumn]
	public int Gem{get;set;}
	
	[CsvColumn]
	public int LootHeroFragment{get;set;}
	
	[CsvColumn]
	public int LootHeroFragmentAmount{get;set;}
	
	/// <summary>
	/// Probabilities are floats and nothing here bounds them to a range.
	/// </summary>
	[CsvColumn]
	public float LootHeroFragmentProbability{get;set;}
	
	[CsvColumn]
	public int LootWeaponFragment{get;set;}
	
	[CsvColumn]
	public int LootWeaponFragmentAmount{get;set;}
	
	[CsvColumn]
	public float LootWeaponFragmentProbability{get;set;}
	
    [CsvColumn]
    public int LootMechFragment { get; set; }
    [CsvColumn]
    public int LootMechFragmentAmount { get; set; }

    [CsvColumn]
    public float LootMechFragmentProbability { get; set; }
}
