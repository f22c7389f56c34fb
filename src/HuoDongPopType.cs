/// <summary>
/// How often an activity popup appears: never, once daily or always.
/// </summary>
public enum HuoDongPopType
{
    None = 0,
    DontPop = 1,
    OncePopEveryDay = 2,
    AlwaysPopEveryDay = 3
}
