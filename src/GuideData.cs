/// <summary>
/// Describes one guide step: its GuideId, tips and description texts, a plot id with a
/// FirstPlayPlot flag, the button id, a float delay, a GuideType, a prerequisite guide id, save and
/// force flags, a tips position string and a CloseNestPanel int.
/// </summary>
public class GuideData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int GuideId { get; set; }

    [CsvColumn]
    public string Tips { get; set; }

	[CsvColumn]
	public string TipsNoIp{get;set;}
	
    [CsvColumn]
    public string Descript { get; set; }

    [CsvColumn]
    public int PlotId { get; set; }

    [CsvColumn]
    public bool FirstPlayPlot { get; set; }

    [CsvColumn]
    public int GuideBtnId { get; set; }

    [CsvColumn]
    public float DelayTime { get; set; }

    [CsvColumn]
    public GuideType GuideType { get; set; }

    /// <summary>
    /// MustFinishGuideId is an int and so reads 0, not null, when a row leaves it unset.
    /// </summary>
    [CsvColumn]
    public int MustFinishGuideId { get; set; }

    [CsvColumn]
    public bool SaveWhenStartGuide { get; set; }

    [CsvColumn]
    public bool ForceTrigger { get; set; }

    [CsvColumn]
    public string TipsPos { get; set; }

    [CsvColumn]
    public int CloseNestPanel { get; set; }

}
