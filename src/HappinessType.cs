/// <summary>
/// Happiness levels from Calm at 1 up to EnjoyFull at 4.
/// </summary>
public enum HappinessType
{
    Calm = 1,
    Pleasure = 2,
    Excited = 3,
    EnjoyFull = 4
}
