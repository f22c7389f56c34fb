/// <summary>
/// One row of the old survival mode's skill table, keyed by Id.
/// </summary>
public class ZombieSkillData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }
}
