/// <summary>
/// Keeps FCRate as a string beside float AttackRate and HealthRate values.
/// </summary>
public class JiFenShaiMyAttackRateData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string FCRate { get; set; }

    [CsvColumn]
    public float AttackRate { get; set; }

    [CsvColumn]
    public float HealthRate { get; set; }
}
