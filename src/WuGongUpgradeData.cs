/// <summary>
/// One martial-art level (Id): its silver cost and stat bonuses. Same columns as EquipUpgradeData,
/// other table.
/// </summary>
public class WuGongUpgradeData : EquipUpgradeData
{
}
