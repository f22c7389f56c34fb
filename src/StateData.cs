/// <summary>
/// One row of the state table, keyed by Id.
/// </summary>
public class StateData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }
}
