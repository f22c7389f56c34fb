/// <summary>
/// Random name parts: a name is a Name of one row plus a Name2 of another.
/// </summary>
public class PlayerNameData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string Name2 { get; set; }
}
