/// <summary>
/// Town states during creation: creating, locked or unlocked.
/// </summary>
public enum CreatingTownType
{
    Creating = 0,
    Lock = 1,
    Unlock = 2
}
