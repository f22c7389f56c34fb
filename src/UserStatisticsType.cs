/// <summary>
/// Counted player actions. Each value is also the Id of the DailyTaskData row that tracks it and the key of
/// its text in TaskManager.TaskTitles (MonthCard is task 15 and ChongZhi, the top-up task, is 30), and statistics are saved under
/// "DVal_" + the number, so the numbers must not change.
/// </summary>
public enum UserStatisticsType
{
    EquipUpgrade = 1,
    ItemShopBuy = 2,
    EliteFight = 3,
    AdventureLevelFight = 4,
    WuXueUpgrade = 5,
    DingQing = 6,
    ShuangXiu = 7,
    PaiHangBangZan = 8,
    ResourceSilverFight = 9,
    ResourceExpFight = 10,
    IntegralFight = 11,
    KofFight = 12,
    EquipStep = 13,
    WuXueStep = 14,
    MonthCard = 15,
    XiaKeUpgradeStar = 16,
    XiaKeTryUse = 17,
    BuyTiLi = 18,
    WuLinWinCount = 19,
    MaoXianWinCount = 20,
    EliteWinCount = 21,
    HuaShanWinCount = 22,
    OneKeyShuangXiu = 23,
    GetXiaKe = 24,
    GetWuGong = 25,
    PassChapter = 26,
    UserLevel = 27,
    UnlockLover = 28,
    HaoGanDu = 29,
    ChongZhi = 30
}
