/// <summary>
/// One martial art at one step, keyed by Id (Id / 100 is the art). Raising the step costs
/// UpgradeStepItemNumber1 silver and UpgradeStepItemNumber2 of item UpgradeStepItemId2; levels up to
/// UpgradeLvLimit scale WuGongUpgradeData by the Level*AddRate factors.
/// </summary>
public class WuGongData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string NameSound { get; set; }

    [CsvColumn]
    public string Descript { get; set; }

    [CsvColumn]
    public string Icon { get; set; }

    [CsvColumn]
    public int Quality { get; set; }

    [CsvColumn]
    public int ShowQuality { get; set; }

    [CsvColumn]
    public int ItemId { get; set; }

    [CsvColumn]
    public int SkillId { get; set; }

    [CsvColumn]
    public int Step { get; set; }

    [CsvColumn]
    public bool IsMax { get; set; }

    [CsvColumn]
    public float AttackRate { get; set; }

    [CsvColumn]
    public float UpgradeBuffAdd { get; set; }

    [CsvColumn]
    public int UpgradeLvLimit { get; set; }

    [CsvColumn]
    public float LevelAttackAddRate { get; set; }

    [CsvColumn]
    public float LevelDefenceAddRate { get; set; }

    [CsvColumn]
    public float LevelHealthAddRate { get; set; }

    [CsvColumn]
    public int UpgradeStepItemNumber1 { get; set; }

    [CsvColumn]
    public int UpgradeStepItemId2 { get; set; }

    [CsvColumn]
    public int UpgradeStepItemNumber2 { get; set; }
}
