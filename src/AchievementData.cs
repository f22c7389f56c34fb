/// <summary>
/// One achievement row, keyed by Id. DailyData reuses its columns.
/// </summary>
public class AchievementData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }
}
