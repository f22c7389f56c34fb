/// <summary>
/// A duel reward: AwardType 1 for the daily, 2 for the weekly fight count (PVP_AWARD_TYPE),
/// reached at Num fights, gives AwardID. message is a format taking the fight count and time.
/// </summary>
public class PVPAwardsData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public int AwardType { get; set; }

    [CsvColumn]
    public int PvpAwardsNumType { get; set; }

    [CsvColumn]
    public int Num { get; set; }

    [CsvColumn]
    public int AwardID { get; set; }

    [CsvColumn]
    public string message { get; set; }

    [CsvColumn]
    public string time { get; set; }
}
