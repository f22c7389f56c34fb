/// <summary>
/// An analytics event (EventName, a TalkingDataEvent name) with up to three parameter names;
/// OnlyReportOnce other than 0 sends it once.
/// </summary>
public class TalkingData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string EventName { get; set; }

    [CsvColumn]
    public int OnlyReportOnce { get; set; }

    [CsvColumn]
    public string Param1 { get; set; }

    [CsvColumn]
    public string Param2 { get; set; }

    [CsvColumn]
    public string Param3 { get; set; }
}
