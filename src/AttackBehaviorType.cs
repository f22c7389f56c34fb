/// <summary>
/// Ways an attack delivers its hits; None is 0.
/// </summary>
public enum AttackBehaviorType
{
    None = 0,
    Bullet = 1,
    FixedLine = 2,
    Colliderr = 3,
    Normal = 4,
    Lasting = 5,
    AttackPoint = 6
}
