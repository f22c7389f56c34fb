/// <summary>
/// Daily activity goals: passes at 1 and 2, win counts from 100.
/// </summary>
public enum DailyActivityMode
{
    Pass_Adventure = 1,
    Pass_HeroIsland = 2,
    Win_Pvp_Count = 100,
    Win_3v3_Count = 101
}
