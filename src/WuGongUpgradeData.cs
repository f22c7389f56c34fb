/// <summary>
/// One martial-art level (Id): its silver cost and stat bonuses. Same columns as EquipUpgradeData,
/// other table.
/// </summary>
public class WuGongUpgradeData : DataBase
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
