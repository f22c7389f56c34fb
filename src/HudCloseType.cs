/// <summary>
/// How a HUD closes: destroyed or hidden.
/// </summary>
public enum HudCloseType
{
    None = 0,
    Destroy = 1,
    Hide = 2
}
