/// <summary>
/// Holds one equipment row: type, name, sprite, quality and step, the item, count and gold tied to
/// a step, flat attack, defence and health bonuses, float per-level rates for the same three stats,
/// and an unlock level.
/// </summary>
public class EquipData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public EquipType EquipType { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string SpriteName { get; set; }

    [CsvColumn]
    public int UpgradeStepItemId { get; set; }

    [CsvColumn]
    public int UpgradeStepItemNumber { get; set; }

    [CsvColumn]
    public QUALITY_EMUM Quality { get; set; }

    [CsvColumn]
    public int Step { get; set; }

    [CsvColumn]
    public int AttackAdd { get; set; }

	[CsvColumn]
	public int DefenceAdd { get; set; }
	
    [CsvColumn]
    public int HealthAdd { get; set; }
	
	/// <summary>
	/// These rates are floats while the matching Add bonuses are ints, so only the rates keep
	/// fractions.
	/// </summary>
	[CsvColumn]
	public float LevelAttackAddRate { get; set; }
	
	[CsvColumn]
	public float LevelDefenceAddRate { get; set; }
	
    [CsvColumn]
    public float LevelHealthAddRate { get; set; }

    [CsvColumn]
    public int StepGoldCost { get; set; }

    [CsvColumn]
    public int UnlockLevel { get; set; }
}
