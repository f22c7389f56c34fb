/// <summary>
/// An item of the integral shop (ShopType, a SHOP_TYPE number): ItemNum of ItemID for Price medals.
/// Hour is the daily refresh hour and ResetPrice the gold cost of a manual refresh.
/// </summary>
public class ShopData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public int ShopType { get; set; }

    [CsvColumn]
    public int ItemID { get; set; }

    [CsvColumn]
    public int ItemNum { get; set; }

    [CsvColumn]
    public int Price { get; set; }

    [CsvColumn]
    public int Hour { get; set; }

    [CsvColumn]
    public int ResetPrice { get; set; }
}
