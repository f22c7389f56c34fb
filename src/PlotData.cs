/// <summary>
/// Gives plot rows a shared base of four CsvColumn-marked properties, and adds a dialog subclass
/// with ten more strings for content, character and effect values. The base ToString joins the four
/// values with commas in declaration order.
/// </summary>
public class PlotDataBase : DataBase
{
    public PlotDataBase()
    {
    }
    [CsvColumn]
    public int Id
    {
        get;
        set;
    }
    [CsvColumn]
    public int PlotId
    {
        get;
        set;
    }
    [CsvColumn]
    public string Descript
    {
        get;
        set;
    }
    [CsvColumn]
    public int NextPlotId
    {
        get;
        set;
    }

    /// <summary>
    /// For Id 3, PlotId 1, Descript "go" and NextPlotId 4 it returns "3,1,go,4", and a null
    /// Descript leaves that field empty.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0},{1},{2},{3}", Id, PlotId, Descript, NextPlotId);
    }
}

/// <summary>
/// No ToString override here, so the ten dialog strings are left out of the four-value line.
/// </summary>
public class PlotDialogData : PlotDataBase
{
    public PlotDialogData()
    { 
    }
    [CsvColumn]
    public string Content
    {
        get;
        set;
    }
    [CsvColumn]
    public string NoIPContent
    {
        get;
        set;
    }
    [CsvColumn]
    public string CharPic
    {
        get;
        set;
    }
    [CsvColumn]
    public string CharPos
    {
        get;
        set;
    }
    [CsvColumn]
    public string CharScale
    {
        get;
        set;
    }
    [CsvColumn]
    public string CharColor
    {
        get;
        set;
    }
    [CsvColumn]
    public string CharName
    {
        get;
        set;
    }
    [CsvColumn]
    public string Shake
    {
        get;
        set;
    }
    [CsvColumn]
    public string SoundClip
    {
        get;
        set;
    }
    [CsvColumn]
    public string MaskEffect
    {
        get;
        set;
    }
}
