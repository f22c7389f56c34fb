/// <summary>
/// Chinese names for hit reactions, matching HitBehaviorType values 0 to 2.
/// </summary>
public enum HitBehaviorChineseType
{
    None = 0,
    击飞 = 1,
    击退 = 2
}
