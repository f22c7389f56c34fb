/// <summary>
/// One hero card, keyed by ID (the character id). Per-star values are kept as text:
/// BaseAttackValue, BaseDefenceValue and BaseHealthValue hold one value per star separated by '|',
/// PassiveSkill one PassiveSkillData id per star ('|'), and CardFragMentNum the fragments needed
/// for each star-up (';'). CardStarShowAdd is added to the star count shown.
/// </summary>
public class CardData : DataBase
{
    [CsvColumn]
    public int ID { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public int Level { get; set; }

    [CsvColumn]
    public string Comment { get; set; }

    [CsvColumn]
    public string CommentNoIp { get; set; }

    [CsvColumn]
    public int CardStarShowAdd { get; set; }

    [CsvColumn]
    public string CardFragMentNum { get; set; }

    [CsvColumn]
    public string BaseAttackValue { get; set; }

    [CsvColumn]
    public string BaseDefenceValue { get; set; }

    [CsvColumn]
    public string BaseHealthValue { get; set; }

    [CsvColumn]
    public string PassiveSkill { get; set; }

    [CsvColumn]
    public int MaxStarPassiveSkill { get; set; }

    [CsvColumn]
    public int PerStarAddPropertyType { get; set; }

    [CsvColumn]
    public float PerStarAddPropertyRate { get; set; }

    [CsvColumn]
    public int BlockBasePriority { get; set; }

    [CsvColumn]
    public int BlockBaseRate { get; set; }

    [CsvColumn]
    public int CritBasePriority { get; set; }

    [CsvColumn]
    public int CritBaseRate { get; set; }
}
