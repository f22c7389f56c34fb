/// <summary>
/// Counted player actions. Each value is also the Id of the DailyTaskData row that tracks it
/// (MonthCard is task 15 and ChongZhi, the top-up task, is 30), and statistics are saved under
/// "DVal_" + the number, so the numbers must not change.
/// </summary>
public enum UserStatisticsType
{
    AdventureLevelFight = 1,
    EliteFight = 2,
    ResourceSilverFight = 3,
    ResourceExpFight = 4,
    KofFight = 5,
    IntegralFight = 6,
    EquipUpgrade = 7,
    EquipStep = 8,
    WuXueUpgrade = 9,
    WuXueStep = 10,
    XiaKeUpgradeStar = 11,
    ShuangXiu = 12,
    BuyTiLi = 13,
    ItemShopBuy = 14,
    MonthCard = 15,
    PaiHangBangZan = 16,
    OneKeyShuangXiu = 17,
    DingQing = 18,
    HaoGanDu = 19,
    UnlockLover = 20,
    GetXiaKe = 21,
    GetWuGong = 22,
    XiaKeTryUse = 23,
    UserLevel = 24,
    PassChapter = 25,
    MaoXianWinCount = 26,
    EliteWinCount = 27,
    WuLinWinCount = 28,
    HuaShanWinCount = 29,
    ChongZhi = 30
}
