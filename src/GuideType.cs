/// <summary>
/// Guide categories: main guide or HUD guide.
/// </summary>
public enum GuideType
{
    None = 0,
    MainGuide = 1,
    HudGuide = 2
}
