/// <summary>
/// One row of the duel season rules, keyed by ID.
/// </summary>
public class PVPSeasonInstructionData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }
}
