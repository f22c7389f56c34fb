/*
 * Holds one spawner row of the level tables: where and when its characters appear, plot and wave
 * hooks, stat factors, up to two buffs and two passive skills, and hit and death drops. The only
 * behaviour is copying: the typed Clone and the ICloneable one return the same kind of copy.
 */
using System;

/// <summary>
/// One spawner of a level: which scene character appears (SceneCharacterId), how many (Number),
/// where (PositionOffsets "x;y" per character separated by '|', RangeScreenOffset "x;y") and when
/// (AppearDelays, seconds per character separated by '|'). Drops are in Common.CharacterFightDrop's
/// format; the level editor changes copies made with Clone.
/// </summary>
public class CharacterSpawnerData : DataBase, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int SceneCharacterId { get; set; }

    [CsvColumn]
    public int Number { get; set; }

    [CsvColumn]
    public bool IsBoss { get; set; }

    [CsvColumn]
    public int HealthBarCount { get; set; }

    [CsvColumn]
    public string PositionOffsets { get; set; }

    [CsvColumn]
    public int PosOffsetsByMainRole { get; set; }

    [CsvColumn]
    public int PosYToMainRole { get; set; }

    [CsvColumn]
    public string RangeScreenOffset { get; set; }

    [CsvColumn]
    public string AppearDelays { get; set; }

    [CsvColumn]
    public float SpawnEnemyDistance { get; set; }

    [CsvColumn]
    public bool JoinWaveControl { get; set; }

    [CsvColumn]
    public int RepeatAppear { get; set; }

    [CsvColumn]
    public int JumpNextIndex { get; set; }

    [CsvColumn]
    public int TransDoorIndex { get; set; }

    [CsvColumn]
    public int AllDieAtDie { get; set; }

    [CsvColumn]
    public int AppearPlotId { get; set; }

    [CsvColumn]
    public int Appear2PlotId { get; set; }

    [CsvColumn]
    public string Talk1 { get; set; }

    [CsvColumn]
    public AttackValueType AttackValueType { get; set; }

    [CsvColumn]
    public float AttackFactor { get; set; }

    [CsvColumn]
    public float DefenceFactor { get; set; }

    [CsvColumn]
    public float HealthFactor { get; set; }

    [CsvColumn]
    public int HaveBaTiBroker { get; set; }

    [CsvColumn]
    public BuffType BuffType1 { get; set; }

    [CsvColumn]
    public string BuffParam1 { get; set; }

    [CsvColumn]
    public BuffType BuffType2 { get; set; }

    [CsvColumn]
    public string BuffParam2 { get; set; }

    [CsvColumn]
    public PassiveSkillType PassiveSkillType { get; set; }

    [CsvColumn]
    public string PassiveSkillParam { get; set; }

    [CsvColumn]
    public PassiveSkillType PassiveSkillType2 { get; set; }

    [CsvColumn]
    public string PassiveSkillParam2 { get; set; }

    [CsvColumn]
    public string HitDrop { get; set; }

    [CsvColumn]
    public string DieDrop { get; set; }

    /// <summary>
    /// MemberwiseClone makes a shallow copy of every property. Setting a property on the copy never
    /// changes the original row, so an edit can be discarded by dropping the copy.
    /// </summary>
    public CharacterSpawnerData Clone()
    {
        return (CharacterSpawnerData)MemberwiseClone();
    }

    /// <summary>
    /// Explicit interface form for callers that hold an ICloneable. It forwards to the typed Clone,
    /// so both paths give identical copies.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }
}
