/// <summary>
/// Kinds of character: role, partner or enemy, with None at 0.
/// </summary>
public enum CharacterType
{
    None = 0,
    Role = 1,
    Partner = 2,
    Enemy = 3
}
