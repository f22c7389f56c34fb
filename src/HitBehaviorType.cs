/// <summary>
/// Hit reactions: knocked flying or knocked back.
/// </summary>
public enum HitBehaviorType
{
    None = 0,
    HitFlyBehavior = 1,
    HitBackBehavior = 2
}
