/// <summary>
/// A player level (ID): the experience it needs and the base stats it gives.
/// </summary>
public class UserLevelData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public int Exp { get; set; }

    [CsvColumn]
    public int BaseAttack { get; set; }

    [CsvColumn]
    public int BaseDefence { get; set; }

    [CsvColumn]
    public int BaseHealth { get; set; }
}
