/// <summary>
/// Card stats that can be raised: attack, defence or health.
/// </summary>
public enum CardPropertyType
{
    None = 0,
    AttackProperty = 1,
    DefenceProperty = 2,
    HealthProperty = 3
}
