/// <summary>
/// Daily task groups, numbered 1 to 4 with None at 0.
/// </summary>
public enum DailyTaskType
{
    None = 0,
    MeiRiTask = 1,
    XinShouTask = 2,
    RiChangTask = 3,
    ChongZhiTask = 4
}
