/// <summary>
/// The combat-power ranking reward for RankRange (one rank, or first|last) and its title.
/// </summary>
public class ZhanLiRankAwardData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int[] RankRange { get; set; }

    [CsvColumn]
    public int AwardID { get; set; }

    [CsvColumn]
    public string OtherName { get; set; }
}
