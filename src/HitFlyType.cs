/// <summary>
/// Phases of being knocked flying, from standing up to getting up.
/// </summary>
public enum HitFlyType
{
    None = 0,
    StandToFly = 1,
    Flying = 2,
    Lay = 3,
    GetUp = 4,
    GetUping = 5
}
