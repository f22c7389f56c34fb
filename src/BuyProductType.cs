/// <summary>
/// The currencies bought in HudBuyGoldOrSilver, as item ids. A currency's item id equals its
/// ItemType number, which callers compare with NewItemData.ItemType.
/// </summary>
public static class BuyProductType
{
    public const int Jinzhuan = (int)ItemType.Gold;
    public const int Silver = (int)ItemType.Silver;
}
