/// <summary>
/// Chinese numerals one to ten, each equal to its value, for chapters.
/// </summary>
public enum CharpterChineseIndexType
{
    None = 0,
    一 = 1,
    二 = 2,
    三 = 3,
    四 = 4,
    五 = 5,
    六 = 6,
    七 = 7,
    八 = 8,
    九 = 9,
    十 = 10
}
