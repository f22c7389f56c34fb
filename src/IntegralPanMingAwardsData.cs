/// <summary>
/// Uses ID in capitals instead of Id, with GemNum and IntegralNum ints.
/// </summary>
public class IntegralPanMingAwardsData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public int GemNum { get; set; }

    [CsvColumn]
    public int IntegralNum { get; set; }
}
