/// <summary>
/// The player's VIP level. The numbers are ranks: code compares them (VipType &lt; 2) and a VIP
/// item only raises the level. VipChineseType gives the same values their display names.
/// </summary>
public enum VipType
{
    NoneVip = 0,
    SilverVip = 1,
    GoldVip = 2,
    DiamondVip = 3
}
