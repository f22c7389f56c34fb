/// <summary>
/// Card grades from S at 1 to D at 5; lower values are nearer S.
/// </summary>
public enum CARD_LEVEL
{
    S = 1,
    A = 2,
    B = 3,
    C = 4,
    D = 5
}
