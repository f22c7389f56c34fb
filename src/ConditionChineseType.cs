/// <summary>
/// Chinese names for AI transition conditions, matching ConditionType values 0 to 4.
/// </summary>
public enum ConditionChineseType
{
    条件_无 = 0,
    条件_血量判定 = 1,
    条件_距离 = 2,
    条件_技能是否冷却结束 = 3,
    条件_是否出屏幕了 = 4
}
