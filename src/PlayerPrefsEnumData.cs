/// <summary>
/// A saved setting moved to the server tags on a version change: SaveType is "String", "Int" or
/// "Float"; Open 0 turns the row off.
/// </summary>
public class PlayerPrefsEnumData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string SaveType { get; set; }

    [CsvColumn]
    public int Open { get; set; }
}
