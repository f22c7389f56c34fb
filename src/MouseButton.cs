/// <summary>
/// Mouse button numbers as Input.GetMouseButton* takes them.
/// </summary>
public enum MouseButton
{
    Left = 0,
    Right = 1,
    Middle = 2
}
