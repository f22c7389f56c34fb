/// <summary>
/// One character model, keyed by Id. NormalSkill, Skills, FixedSkills and WuGongSkills are
/// SkillData ids separated by ',' (so the cell is quoted in the CSV).
/// </summary>
public class CharacterData : DataBase
{
    [CsvColumn]
    public byte Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string ModelName { get; set; }

    [CsvColumn]
    public string Q_HeadAnim { get; set; }

    [CsvColumn]
    public int DefaultWeapon { get; set; }

    [CsvColumn]
    public int DefaultSkin { get; set; }

    [CsvColumn]
    public string NormalSkill { get; set; }

    [CsvColumn]
    public string Skills { get; set; }

    [CsvColumn]
    public string FixedSkills { get; set; }

    [CsvColumn]
    public string WuGongSkills { get; set; }

    [CsvColumn]
    public bool HaveAnimation { get; set; }

    [CsvColumn]
    public bool HaveDieAnimation { get; set; }

    [CsvColumn]
    public float DisTimeDieAnima { get; set; }

    [CsvColumn]
    public bool HaveCollider { get; set; }

    [CsvColumn]
    public bool IsObstacle { get; set; }

    [CsvColumn]
    public bool IsStatic { get; set; }

    [CsvColumn]
    public bool CanStop { get; set; }

    [CsvColumn]
    public float LightScale { get; set; }

    [CsvColumn]
    public string AppearFx { get; set; }

    [CsvColumn]
    public int AudioClipNum { get; set; }
}
