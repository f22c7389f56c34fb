/// <summary>
/// Four movement directions, numbered 1 to 4, with None at 0.
/// </summary>
public enum DirectionType
{
    None = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4
}
