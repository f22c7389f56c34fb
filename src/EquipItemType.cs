/// <summary>
/// Three equipment item kinds, numbered from 0 rather than 1.
/// </summary>
public enum EquipItemType
{
    Type1 = 0,
    Type2 = 1,
    Type3 = 2
}
