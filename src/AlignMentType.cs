/// <summary>
/// Layout modes for displayed items, from plain horizontal or vertical rows to item-specific
/// arrangements.
/// </summary>
public enum AlignMentType
{
    None = 0,
    Horizontal = 1,
    Vertical = 2,
    ShowName = 3,
    ShopItem = 4,
    AwardTipItem = 5,
    OnlyPic = 6,
    OnlyPicAndNum = 7,
    IntergralShopItem = 8,
    ShowNameAtBottom = 9,
    BottomNameTopFirstPass = 10
}
