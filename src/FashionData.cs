/// <summary>
/// Describes one fashion row for a character: model and display names, int attack, defence and
/// health bonuses, the item and costs to get it, unlock level, color string, release rate and
/// description text.
/// </summary>
public class FashionData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// Stored as a byte, so a CharacterId must lie in 0 to 255.
    /// </summary>
    [CsvColumn]
    public byte CharacterId { get; set; }

    [CsvColumn]
    public string ModelName { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string NameNoIp { get; set; }

    [CsvColumn]
    public int AddAttack { get; set; }

    [CsvColumn]
    public int AddDefence { get; set; }

    [CsvColumn]
    public int AddHealth { get; set; }

    [CsvColumn]
    public int ItemId { get; set; }

    [CsvColumn]
    public int CostThisCoin { get; set; }
	
	[CsvColumn]
	public int CostItemType{get;set;}

    /// <summary>
    /// IsDefault, FixedTimeGet and GetBySkin are ints rather than bools, so a row may hold any
    /// integer in them.
    /// </summary>
    [CsvColumn]
    public int IsDefault { get; set; }

    [CsvColumn]
    public int Level { get; set; }

    [CsvColumn]
    public string MainColor { get; set; }

    [CsvColumn]
    public int FixedTimeGet { get; set; }

    [CsvColumn]
    public int GetBySkin { get; set; }

    [CsvColumn]
    public int ReleaseRate { get; set; }

    [CsvColumn]
    public string Describe { get; set; }
}
