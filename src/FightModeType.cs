/// <summary>
/// Fight modes: three versus three, KOF, or single test.
/// </summary>
public enum FightModeType
{
    None = 0,
    ThreeVSThree = 1,
    KOF = 2,
    SingleTest = 3
}
