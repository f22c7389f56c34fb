/// <summary>
/// Holds one love row: unlock rules, happiness and rewards when major, icon and names, and a
/// HappinessType.
/// </summary>
public class LoveData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// UnlockLikingValue is a string, unlike the int UnlockUserLv.
    /// </summary>
    [CsvColumn]
    public string UnlockLikingValue { get; set; }

    [CsvColumn]
    public int UnlockUserLv { get; set; }

    [CsvColumn]
    public int AddHappinessWhenMajor { get; set; }

    [CsvColumn]
    public string RewardsWhenMajor { get; set; }

    [CsvColumn]
    public string IconSprite { get; set; }

    [CsvColumn]
    public string Name { get; set; }
	
	[CsvColumn]
	public string NameNoIp{get;set;}
	
    [CsvColumn]
    public HappinessType LockShowHappiness { get; set; }
}
