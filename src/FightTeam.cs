/// <summary>
/// Team identifiers A, B and C, numbered from 0.
/// </summary>
public enum FightTeam
{
    TeamA = 0,
    TeamB = 1,
    TeamC = 2
}
