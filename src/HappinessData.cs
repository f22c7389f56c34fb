/// <summary>
/// Links a LoveId to a MinHappiness threshold and HappinessType, with Rewards, Lovers and
/// SpriteName kept as strings.
/// </summary>
public class HappinessData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int LoveId { get; set; }

    [CsvColumn]
    public int MinHappiness { get; set; }

    [CsvColumn]
    public HappinessType HappinessType { get; set; }

    [CsvColumn]
    public string Rewards { get; set; }

    [CsvColumn]
    public string Lovers { get; set; }

    [CsvColumn]
    public string SpriteName { get; set; }
}
