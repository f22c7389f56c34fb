/// <summary>
/// Equipment slots: weapon, armor, shoes and three part slots, numbered 1 to 6.
/// </summary>
public enum EquipType
{
    Weapon = 1,
    Armor = 2,
    Shoes = 3,
    Parts1 = 4,
    Parts2 = 5,
    Parts3 = 6
}
