/// <summary>
/// Kinds of content a hot update delivers: cards, characters or data.
/// </summary>
public enum HotUpdateType
{
    None = 0,
    Cards = 1,
    Characters = 2,
    Data = 3
}
