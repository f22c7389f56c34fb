/// <summary>
/// Adds story display values to the plot base: an extra text, a float duration, float X and Y
/// positions, an int font size, an int DisappearWithId and a pivot string.
/// </summary>
public class PlotStoryData : PlotDataBase
{
    public PlotStoryData()
    { 
    }
    [CsvColumn]
    public string DescriptNoIp
    {
        get;
        set;
    }
    [CsvColumn]
    public float DurationTime
    {
        get;
        set;
    }
    [CsvColumn]
    public float DescriptPosY
    {
        get;
        set;
    }
    [CsvColumn]
    public int FontSize
    {
        get;
        set;
    }
    [CsvColumn]
    public int DisappearWithId
    {
        get;
        set;
    }
    [CsvColumn]
    public float DescriptPosX
    {
        get;
        set;
    }
    [CsvColumn]
    public string Pivot
    {
        get;
        set;
    }
    
}
