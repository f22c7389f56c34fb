/// <summary>
/// Fight run states, including three separate pause kinds and ReadyOver.
/// </summary>
public enum FightRunningType
{
    None = 0,
    Running = 1,
    Over = 2,
    Pause = 3,
    CharPause = 4,
    FightBtnPause = 5,
    ReadyOver = 6
}
