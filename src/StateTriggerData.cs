/// <summary>
/// One row of the state trigger table, keyed by Id.
/// </summary>
public class StateTriggerData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }
}
