/// <summary>
/// One component of a skill: how it moves (TransChangeType), how it hits (AttackBehaviorType with
/// AttackBehaviorParam, EffectTargetType, AttackBehaviorDepth), what a hit does (damage, hit back or
/// hit fly, break, buff) and its effects, sound and camera shake. Type fields hold the numbers of
/// the matching enums.
/// </summary>
public class SkillCompData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public bool TriggerAtStart { get; set; }

    [CsvColumn]
    public int TransChangeType { get; set; }

    [CsvColumn]
    public string TransChangeParam { get; set; }

    [CsvColumn]
    public int AttackBehaviorType { get; set; }

    [CsvColumn]
    public string AttackBehaviorParam { get; set; }

    [CsvColumn]
    public int AttackBehaviorDepth { get; set; }

    [CsvColumn]
    public int EffectTargetType { get; set; }

    [CsvColumn]
    public int DamageValue { get; set; }

    [CsvColumn]
    public int BreakEndureValue { get; set; }

    [CsvColumn]
    public int HitBehaviorType { get; set; }

    [CsvColumn]
    public bool HitToCharacterBack { get; set; }

    [CsvColumn]
    public float HitBackParam1 { get; set; }

    [CsvColumn]
    public float HitBackParam2 { get; set; }

    [CsvColumn]
    public float HitBackParam3 { get; set; }

    [CsvColumn]
    public float HitFlyParam1 { get; set; }

    [CsvColumn]
    public float HitFlyParam2 { get; set; }

    [CsvColumn]
    public float HitFlyParam3 { get; set; }

    [CsvColumn]
    public int BreakDirection { get; set; }

    [CsvColumn]
    public float BreakRate { get; set; }

    [CsvColumn]
    public int BreakShakeLevel { get; set; }

    [CsvColumn]
    public int BuffType1 { get; set; }

    [CsvColumn]
    public string BuffParam1 { get; set; }

    [CsvColumn]
    public int BuffEffectType1 { get; set; }

    [CsvColumn]
    public string HitEffect { get; set; }

    [CsvColumn]
    public float HitEffectScale { get; set; }

    [CsvColumn]
    public int HitEffectZEulerAngle { get; set; }

    [CsvColumn]
    public float HitEffectPosParam { get; set; }

    [CsvColumn]
    public string HitSound { get; set; }

    [CsvColumn]
    public float HitFeeling { get; set; }

    [CsvColumn]
    public int CameraShakeType { get; set; }

    [CsvColumn]
    public string CameraShakeParam { get; set; }

    [CsvColumn]
    public bool CameraShakeOnlyHit { get; set; }
}
