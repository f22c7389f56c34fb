/// <summary>
/// Holds one item row: name, a float Parameter, float RangeX and RangeY, an upgrade target id with
/// two gem prices, and a description.
/// </summary>
public class ItemData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public float Parameter { get; set; }

    [CsvColumn]
    public float RangeX { get; set; }

    [CsvColumn]
    public float RangeY { get; set; }

    /// <summary>
    /// UpgradesToID points at another item id; 0 is the int default when a row sets nothing.
    /// </summary>
    [CsvColumn]
    public int UpgradesToID { get; set; }

    [CsvColumn]
    public int UpgradesPriceGem { get; set; }

    [CsvColumn]
    public int UpgradesToMAXPriceGem { get; set; }

    [CsvColumn]
    public string Describe { get; set; }
}
