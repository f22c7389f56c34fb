/// <summary>
/// Empty reply type for the weapon data request; it adds no fields to RecWebBase.
/// </summary>
public class RecGetWeaponData : RecWebBase
{
}
