/// <summary>
/// AI transition condition kinds; StateFactory builds one condition class per value.
/// </summary>
public enum ConditionType
{
    ConditionNone = 0,
    ConditionHealth = 1,
    ConditionDistance = 2,
    ConditionCoolDown = 3,
    ConditionOutEdge = 4
}
