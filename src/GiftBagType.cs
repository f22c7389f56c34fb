/// <summary>
/// Kinds of bundle or purchase, including VIP, month card and lottery; value 8 is skipped, so
/// ShopItem is 9.
/// </summary>
public enum GiftBagType
{
    None = 0,
    NormalGiftBag = 1,
    SuperGiftBag = 2,
    Resurgence = 3,
    WuGongMaxLv = 4,
    WuGongMaxStep = 5,
    BuyGold = 6,
    BuySilver = 7,
    ShopItem = 9,
    BuySilverVIP = 10,
    BuyGoldVIP = 11,
    IntegralShopItem = 12,
    BuyDiamondVIP = 13,
    MonthCard = 14,
    WeaponLottery = 15
}
