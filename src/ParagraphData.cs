/// <summary>
/// One rank tier (DuanWei) of the PvP or integral ladder (ParagraphType, a PARAGRAPH_TYPE number).
/// scores is the tier's point range: one value (that many points and up) or two (inclusive range).
/// </summary>
public class ParagraphData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int ParagraphType { get; set; }

    [CsvColumn]
    public int LevelStar { get; set; }

    [CsvColumn]
    public string AwardName { get; set; }

    [CsvColumn]
    public string IconName { get; set; }

    [CsvColumn]
    public QUALITY_EMUM ItemQuality { get; set; }

    [CsvColumn]
    public int[] scores { get; set; }

    [CsvColumn]
    public int AwardID { get; set; }
}
