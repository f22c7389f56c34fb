/// <summary>
/// Asset categories: none, data or character.
/// </summary>
public enum AssetType
{
    None = 0,
    Data = 1,
    Character = 2
}
