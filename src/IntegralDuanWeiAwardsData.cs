/// <summary>
/// One award row: Id, LevelStar, AwardName, an int array of scores, Gemnum, Points and random.
/// </summary>
public class IntegralDuanWeiAwardsData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int LevelStar { get; set; }

    [CsvColumn]
    public string AwardName { get; set; }

    /// <summary>
    /// An int array, null until assigned; scores and random keep lowercase names that callers must
    /// match.
    /// </summary>
    [CsvColumn]
    public int[] scores { get; set; }

    [CsvColumn]
    public int Gemnum { get; set; }

    [CsvColumn]
    public int Points { get; set; }

    [CsvColumn]
    public int random { get; set; }
}
