/// <summary>
/// A reward of up to three items, keyed by ID. Slot N pairs ItemIDN with ItemNumN; an ItemNum of 0
/// leaves the slot empty.
/// </summary>
public class AwardData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public int ItemID1 { get; set; }

    [CsvColumn]
    public int ItemNum1 { get; set; }

    [CsvColumn]
    public int ItemID2 { get; set; }

    [CsvColumn]
    public int ItemNum2 { get; set; }

    [CsvColumn]
    public int ItemID3 { get; set; }

    [CsvColumn]
    public int ItemNum3 { get; set; }
}
