/// <summary>
/// Currency kinds (gold, gem, integration), with None as 0.
/// </summary>
public enum COIN_TYPE
{
    None = 0,
    Gold = 1,
    Gem = 2,
    integration = 3
}
