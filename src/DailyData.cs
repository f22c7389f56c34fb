/*
 * Three row types sit here, each property marked with CsvColumn. DailyData only inherits
 * AchievementData, DailyTaskAchieveValueData pairs a NeedValue with three reward item id and count
 * pairs, and DailyTaskData adds a daily task's texts, type, targets, rewards and GoToHud strings
 * to TaskData and can be copied through ICloneable.
 */
using System;

/// <summary>
/// Declares no members, so each field and behavior comes from AchievementData.
/// </summary>
public class DailyData : AchievementData
{
}

public class DailyTaskAchieveValueData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int NeedValue { get; set; }

    [CsvColumn]
    public int RewardItemId1 { get; set; }

    [CsvColumn]
    public int RewardItemNum1 { get; set; }

	/// <summary>
	/// The columns run in numbered id and count pairs, so RewardItemId2 goes with RewardItemNum2
	/// and a third reward needs both slot 3 columns.
	/// </summary>
	[CsvColumn]
	public int RewardItemId2 { get; set; }
	
	[CsvColumn]
	public int RewardItemNum2 { get; set; }
	
	[CsvColumn]
	public int RewardItemId3 { get; set; }
	
	[CsvColumn]
	public int RewardItemNum3 { get; set; }
}

public class DailyTaskData : TaskData, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Title { get; set; }
	
	[CsvColumn]
	public string Descript{get;set;}

    [CsvColumn]
    public DailyTaskType DailyTaskType { get; set; }

    [CsvColumn]
    public int Date { get; set; }

    [CsvColumn]
    public TaskAchieveType TaskAchieveType { get; set; }

	[CsvColumn]
	public int AchieveValue1{get;set;}

    [CsvColumn]
    public int AchieveValue2 { get; set; }

    [CsvColumn]
    public int Level { get; set; }

    [CsvColumn]
	public int RewardId1 {get;set;}

    [CsvColumn]
	public int RewardNum1 { get; set; }

    [CsvColumn]
	public int RewardId2 { get; set; }

    [CsvColumn]
    public int RewardNum2 { get; set; }

    [CsvColumn]
	public int RewardId3 { get; set; }

    [CsvColumn]
    public int RewardNum3 { get; set; }

    [CsvColumn]
    public string GoToHud { get; set; }

    [CsvColumn]
    public string GoToParam { get; set; }
	
	[CsvColumn]
    public int RewardActiveValueNum { get; set; }
	
	[CsvColumn]
    public string ProgressTitle { get; set; }
	
	[CsvColumn]
    public string ProgressShow { get; set; }

    #region ICloneable 成员

    /// <summary>
    /// Returns a MemberwiseClone shallow copy; the properties declared here are ints, enums and
    /// strings, so the copy's values for them stand alone, while any reference-typed fields
    /// inherited from TaskData would point at the same objects.
    /// </summary>
    public DailyTaskData Clone()
    {
        return (DailyTaskData)MemberwiseClone();
    }

    /// <summary>
    /// Forwards to the typed Clone, so code holding only ICloneable gets the same copy.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }
    #endregion
}
