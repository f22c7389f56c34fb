/// <summary>
/// Character requirements: any or a grade at 1 to 5, and named characters with their own values.
/// </summary>
public enum DailyActivityUseCharacters
{
    ANY_CHARACTER = 1,
    S_CHARACTER = 2,
    A_CHARACTER = 3,
    B_CHARACTER = 4,
    C_CHARACTER = 5,
    DiaoMei = 139,
    HuangRong = 101,
    GuoXiang = 137,
    ShenDiaoDaXia = 138,
    LongEr = 140
}
