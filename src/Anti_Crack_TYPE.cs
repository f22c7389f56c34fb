/// <summary>
/// Gold and gem size tags, numbered from 1.
/// </summary>
public enum Anti_Crack_TYPE
{
    GOLDSIZE = 1,
    GEMSIZE = 2
}
