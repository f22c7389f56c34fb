/// <summary>
/// A named constant: StaticDataEnum holds the StaticDataEnum name, Value its number.
/// </summary>
public class StaticData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string StaticDataEnum { get; set; }

    [CsvColumn]
    public float Value { get; set; }
}
