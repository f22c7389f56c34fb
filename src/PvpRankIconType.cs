/// <summary>
/// The ranks that get a medal icon in the PvP ranking list.
/// </summary>
public enum PvpRankIconType
{
    First = 1,
    Second = 2,
    Third = 3
}
