/// <summary>
/// The integral-match reward (AwardID) for the rank ID.
/// </summary>
public class RankAwardData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public int AwardID { get; set; }
}
