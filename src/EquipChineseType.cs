/// <summary>
/// Chinese names for equipment slots, matching EquipType values 1 to 6.
/// </summary>
public enum EquipChineseType
{
    武器 = 1,
    衣服 = 2,
    鞋子 = 3,
    配件1 = 4,
    配件2 = 5,
    配件3 = 6
}
