/// <summary>
/// The three daily free-stamina meals, numbered as the slots of LoveGetTiLiPanel; NullTile is the
/// count.
/// </summary>
public enum TiLiReceiveType
{
    Breakfast = 0,
    Lunch = 1,
    Dinner = 2,
    NullTile = 3
}
