/// <summary>
/// A hero talent (passive skill). PassiveSkillParam is the skill's parameter text, also the
/// arguments of the Tips format.
/// </summary>
public class PassiveSkillData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Title { get; set; }

    [CsvColumn]
    public string IconName { get; set; }

    [CsvColumn]
    public string Tips { get; set; }

    [CsvColumn]
    public PassiveSkillType PassiveSkillType { get; set; }

    [CsvColumn]
    public string PassiveSkillParam { get; set; }
}
