/// <summary>
/// Messages the guide system listens for, with None at 0.
/// </summary>
public enum GuideListenerMsg
{
    None = 0,
    UnlockSystem = 1,
    OnlyShowMain = 2,
    LevelCharSpawner = 3,
    ClickMaoXianBtn = 4
}
