/// <summary>
/// Which characters an effect targets: friend, own, enemy or all.
/// </summary>
public enum EffectTargetType
{
    None = 0,
    Friend = 1,
    Own = 2,
    Enemy = 3,
    All = 4
}
