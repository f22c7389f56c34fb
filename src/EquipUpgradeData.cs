/// <summary>
/// One upgrade row keyed by Id, giving a NeedSilverNumber cost and int attack, defence and health
/// additions.
/// </summary>
public class EquipUpgradeData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int NeedSilverNumber { get; set; }

    [CsvColumn]
    public int AttackAdd { get; set; }

	[CsvColumn]
	public int DefenceAdd { get; set; }
	
    [CsvColumn]
    public int HealthAdd { get; set; }
}
