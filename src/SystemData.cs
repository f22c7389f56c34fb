/// <summary>
/// A game system (SystemType): the level that unlocks it and the guide that runs then.
/// </summary>
public class SystemData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public SystemType SystemType { get; set; }

    [CsvColumn]
    public int UnlockLevel { get; set; }

    [CsvColumn]
    public bool JustUnlock { get; set; }

    [CsvColumn]
    public bool IsOnMap { get; set; }

    [CsvColumn]
    public bool NeedPreLoad { get; set; }

    [CsvColumn]
    public int CanOpenHudWhenLock { get; set; }

    [CsvColumn]
    public GuideListenerMsg GuideListenerMsg { get; set; }

    [CsvColumn]
    public int GuideId { get; set; }

    [CsvColumn]
    public int NewCondition { get; set; }
}
