/// <summary>
/// Chinese-named uses for gold, numbered 0 to 4 without a None member.
/// </summary>
public enum GoldUseChineseType
{
    精英副本重置 = 0,
    体力补领 = 1,
    资源副本一键完成 = 2,
    双修购买 = 3,
    体力购买 = 4
}
