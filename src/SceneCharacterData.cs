using System;

/// <summary>
/// A character as placed in a scene: which model (CharacterId) on which side (CharacterType), its
/// level, AI and movement. TriggerEventWhenDie and TriggerEventWhenSkillComp hold a TriggerEventType
/// number and its parameters. Fight modes change copies made with Clone.
/// </summary>
public class SceneCharacterData : DataBase, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public byte CharacterId { get; set; }

    [CsvColumn]
    public CharacterType CharacterType { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public int Level { get; set; }

    [CsvColumn]
    public int AIId { get; set; }

    [CsvColumn]
    public float ScaleFactor { get; set; }

    [CsvColumn]
    public float Weight { get; set; }

    [CsvColumn]
    public float MoveSpeed { get; set; }

    [CsvColumn]
    public float MoveAnimaSpeed { get; set; }

    [CsvColumn]
    public bool Invincible { get; set; }

    [CsvColumn]
    public bool CanShanShen { get; set; }

    [CsvColumn]
    public int AutoSkillWhenZeroHealth { get; set; }

    [CsvColumn]
    public string TriggerEventWhenDie { get; set; }

    [CsvColumn]
    public string TriggerEventWhenSkillComp { get; set; }

    public SceneCharacterData Clone()
    {
        return (SceneCharacterData)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
