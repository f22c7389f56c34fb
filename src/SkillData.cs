using System;

/// <summary>
/// One skill: up to four components (CompN, a SkillCompData id, used CompNCount times), cooldown
/// (CDType 1 = energy), damage factors and priorities. SkillMoveDis and SkillMoveTime are lists
/// separated by ';'. UseSkillRange is in hundredths of a unit. Bullets keep a copy made with Clone.
/// </summary>
public class SkillData : DataBase, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public string Descript { get; set; }

    [CsvColumn]
    public string IconName { get; set; }

    [CsvColumn]
    public int Index { get; set; }

    [CsvColumn]
    public int CDType { get; set; }

    [CsvColumn]
    public int CoolDown { get; set; }

    [CsvColumn]
    public int MagicCost { get; set; }

    [CsvColumn]
    public int Comp1 { get; set; }

    [CsvColumn]
    public int Comp1Count { get; set; }

    [CsvColumn]
    public int Comp2 { get; set; }

    [CsvColumn]
    public int Comp2Count { get; set; }

    [CsvColumn]
    public int Comp3 { get; set; }

    [CsvColumn]
    public int Comp3Count { get; set; }

    [CsvColumn]
    public int Comp4 { get; set; }

    [CsvColumn]
    public int Comp4Count { get; set; }

    [CsvColumn]
    public int LinkSkill { get; set; }

    [CsvColumn]
    public int CanMove { get; set; }

    [CsvColumn]
    public bool CanTriggerWhenHit { get; set; }

    [CsvColumn]
    public bool CommitSuicideWhenAttack { get; set; }

    [CsvColumn]
    public bool IsUltralSkill { get; set; }

    [CsvColumn]
    public bool IsWuGong { get; set; }

    [CsvColumn]
    public float SkillDamageParam { get; set; }

    [CsvColumn]
    public float PvpSkillDamageParam { get; set; }

    [CsvColumn]
    public int DamageHealthLevel { get; set; }

    [CsvColumn]
    public int HitLevel { get; set; }

    [CsvColumn]
    public int ShakeLevel { get; set; }

    [CsvColumn]
    public int UseSkillRange { get; set; }

    [CsvColumn]
    public string SkillMoveDis { get; set; }

    [CsvColumn]
    public string SkillMoveTime { get; set; }

    [CsvColumn]
    public string WuGongEffect { get; set; }

    public SkillData Clone()
    {
        return (SkillData)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
