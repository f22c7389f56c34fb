/// <summary>
/// Per card grade (Level) and star: the 3v3 capacity factor.
/// </summary>
public class CardStarLevelData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public CARD_LEVEL Level { get; set; }

    [CsvColumn]
    public int Star { get; set; }

    [CsvColumn]
    public float ThreeVsThreeCapacityParam { get; set; }
}
