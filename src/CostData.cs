/// <summary>
/// A cost of up to two items, keyed by ID; an item id of 0 leaves the slot empty.
/// </summary>
public class CostData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public int CostItemID1 { get; set; }

    [CsvColumn]
    public int CostItemNumber1 { get; set; }

    [CsvColumn]
    public int CostItemID2 { get; set; }

    [CsvColumn]
    public int CostItemNumber2 { get; set; }
}
