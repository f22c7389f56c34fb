using System;

/// <summary>
/// One level (adventure, elite, resource or trial, see LevelSystemType), keyed by Id. Lists are text:
/// Maps, RoundSpawnerIds, RoundPlot and RoundDiePlot have one entry per round separated by '|';
/// StarConditions and AppointCharacterIds are separated by ';'; reward cells use
/// Common.GetRewardItemsByStr's format. MapItemPos is "x;y". The level editor changes copies made
/// with Clone.
/// </summary>
public class NewLevelData : DataBase, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public LevelSystemType LevelSystemType { get; set; }

    [CsvColumn]
    public LevelModeType LevelModeType { get; set; }

    [CsvColumn]
    public int ChapterId { get; set; }

    [CsvColumn]
    public string ChapterName { get; set; }

    [CsvColumn]
    public int LevelIndex { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string NameNoIp { get; set; }

    [CsvColumn]
    public string IconName { get; set; }

    [CsvColumn]
    public string MapItemPos { get; set; }

    [CsvColumn]
    public int UnlockLevel { get; set; }

    [CsvColumn]
    public int CostTiLi { get; set; }

    [CsvColumn]
    public int PassLimit { get; set; }

    [CsvColumn]
    public int LevelPersonLimit { get; set; }

    [CsvColumn]
    public int RecommendedFighting { get; set; }

    [CsvColumn]
    public float LimitTime { get; set; }

    [CsvColumn]
    public string StarConditions { get; set; }

    [CsvColumn]
    public string AppointCharacterIds { get; set; }

    [CsvColumn]
    public string Maps { get; set; }

    [CsvColumn]
    public string RoundSpawnerIds { get; set; }

    [CsvColumn]
    public string RoundMoveRangeXs { get; set; }

    [CsvColumn]
    public string RoundPlot { get; set; }

    [CsvColumn]
    public string RoundDiePlot { get; set; }

    [CsvColumn]
    public int PassLevelPlot { get; set; }

    [CsvColumn]
    public float StreetOffsetY1 { get; set; }

    [CsvColumn]
    public float StreetOffsetY2 { get; set; }

    [CsvColumn]
    public string CameraFilterName { get; set; }

    [CsvColumn]
    public float CameraFilterStrength { get; set; }

    [CsvColumn]
    public int LyingToInvincible { get; set; }

    [CsvColumn]
    public bool ReturnCharacter { get; set; }

    [CsvColumn]
    public string RewardItems { get; set; }

    [CsvColumn]
    public string FirstPassRewardItems { get; set; }

    [CsvColumn]
    public string MaybeDropItems { get; set; }

    [CsvColumn]
    public string NextLevelAwardsTip { get; set; }

    [CsvColumn]
    public int PopGiftId { get; set; }

    public NewLevelData Clone()
    {
        return (NewLevelData)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
