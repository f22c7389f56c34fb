/// <summary>
/// The daily counters that VIP levels refill (UserInfo.ResetCount is keyed by these numbers, and
/// VipRefreshData has one row per type and VipType). TiLiRefresh must stay 2 and
/// JiFenShopItemRefresh 7: code reads those keys by number.
/// </summary>
public enum VipRefreshType
{
    TiLiRefresh = 2,
    EliteBattleRefresh = 3,
    ShopItemRefresh = 4,
    ShuangXiuRefresh = 5,
    RealiveRefresh = 6,
    JiFenShopItemRefresh = 7,
    JiFenShaiChallengeCount = 8
}
