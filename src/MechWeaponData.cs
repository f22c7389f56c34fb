/// <summary>
/// Adds no members to WeaponSimpleData and only gives it a separate type.
/// </summary>
public class MechWeaponData : WeaponSimpleData
{
    public MechWeaponData()
    {
    }
}
