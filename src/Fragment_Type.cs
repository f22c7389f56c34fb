/// <summary>
/// Fragment kinds: hero, weapon or mech, numbered from 0.
/// </summary>
public enum Fragment_Type
{
    Hero = 0,
    Weapon = 1,
    Mech = 2
}
