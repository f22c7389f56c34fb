/// <summary>
/// Fight end reasons; NormalOver and ConventionalDefeat both equal 0, so they compare equal.
/// </summary>
public enum FightOverType
{
    NormalOver = 0,
    ConventionalDefeat = 0,
    DisConnnectOver = 1,
    TimeOutOver = 2
}
