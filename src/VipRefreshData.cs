/// <summary>
/// What one VIP level gets for one refreshable counter: AddCount free uses a day (refilled at
/// RefreshTime o'clock), then NoFreeCostGold gold, rising by NoFreeLateCostGoldParam (';' list), or
/// the product BuyId.
/// </summary>
public class VipRefreshData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public VipRefreshType VipRefreshType { get; set; }

    [CsvColumn]
    public VipType VipType { get; set; }

    [CsvColumn]
    public int AddCount { get; set; }

    [CsvColumn]
    public int RefreshTime { get; set; }

    [CsvColumn]
    public int NoFreeCostGold { get; set; }

    [CsvColumn]
    public string NoFreeLateCostGoldParam { get; set; }

    [CsvColumn]
    public int BuyId { get; set; }

    [CsvColumn]
    public string OperateText { get; set; }

    [CsvColumn]
    public string NoEnoughDescript { get; set; }

    [CsvColumn]
    public string SpecialAwards { get; set; }
}
