/// <summary>
/// Chinese names for happiness levels, matching HappinessType values 1 to 4.
/// </summary>
public enum HappinessChineseType
{
    平静 = 1,
    愉悦 = 2,
    兴奋 = 3,
    尽兴 = 4
}
