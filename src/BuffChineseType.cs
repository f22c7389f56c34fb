/// <summary>
/// Chinese names for buffs, equal in value to BuffType members.
/// </summary>
public enum BuffChineseType
{
    None = 0,
    定身 = 1,
    无敌 = 2,
    加速 = 3,
    减速 = 4,
    回血 = 5,
    中毒 = 6,
    霸体 = 7,
    眩晕 = 8,
    加攻 = 9,
    感电 = 10
}
