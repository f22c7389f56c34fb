/// <summary>
/// Holds one glory row: Category and IconColor ints, a name, an int Target, rewards of gold, gems,
/// med kits and grenades, and an explanation string.
/// </summary>
public class GloryData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Category { get; set; }

    [CsvColumn]
    public int IconColor { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public int Target { get; set; }

    [CsvColumn]
    public int RewardGold { get; set; }

    [CsvColumn]
    public int RewardGems { get; set; }

    [CsvColumn]
    public int RewardMedKit { get; set; }

    [CsvColumn]
    public int RewardGrenades { get; set; }

    [CsvColumn]
    public string Explain { get; set; }
}
