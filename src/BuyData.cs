/// <summary>
/// One purchasable product. Price is real money in cents (600 is 6 yuan) and PayCode the store's
/// code for it ("0" or empty: not sold for money); GoldCost, or CostItemId x CostItemNum, is the
/// in-game price. The table holds one row per Id and MobileType (store platform).
/// </summary>
public class BuyData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int MobileType { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string PayCode { get; set; }

    [CsvColumn]
    public float Price { get; set; }

    [CsvColumn]
    public int GoldCost { get; set; }

    [CsvColumn]
    public int CostItemId { get; set; }

    [CsvColumn]
    public int CostItemNum { get; set; }
}
