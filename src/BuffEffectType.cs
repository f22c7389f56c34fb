/// <summary>
/// Values of SkillCompData.BuffEffectType1, an int column: 2 and 4 put the buff on the caster when
/// the skill starts; AttackToDebuffTarget keeps the buff off the target that is hit.
/// </summary>
public static class BuffEffectType
{
    public const int AttackToDebuffTarget = 3;
}
