/// <summary>
/// A fixed object on a street: the StreetData object StreetObjId placed at SpawnX, SpawnY.
/// </summary>
public class StaticStreetData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public int StreetObjId { get; set; }

    [CsvColumn]
    public float SpawnX { get; set; }

    [CsvColumn]
    public float SpawnY { get; set; }
}
