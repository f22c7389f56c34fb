/// <summary>
/// Chinese names for card properties, matching CardPropertyType values 0 to 3.
/// </summary>
public enum CardPropertyChinesseType
{
    None = 0,
    攻击 = 1,
    防御 = 2,
    血量 = 3
}
