/// <summary>
/// Fashion item states: can be obtained, equipped, or can equip.
/// </summary>
public enum FashionEquipType
{
    CanGet = 0,
    HasEquip = 1,
    CanEquip = 2
}
