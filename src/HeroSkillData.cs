/// <summary>
/// Describes one hero skill: hit effect prefab, hit damage and break strings, an int cooldown, a
/// button sprite, freeze, knockback and hit displacement strings, and two int type codes.
/// </summary>
public class HeroSkillData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

	[CsvColumn]					//技能的命中特效
	public string SkillHitEffectPrefab {get;set;}
	
    /// <summary>
    /// SkillHitDamage, FreezingTime, Knockback and BeAttackFlyX/Y are strings even where numbers
    /// are expected, so a row can hold any text there.
    /// </summary>
    [CsvColumn]
    public string SkillHitDamage { get; set; }

    [CsvColumn]					//攻击时的状态
    public string SkillBreak { get; set; }

    [CsvColumn]                 //技能冷却时间
    public int CoolDown { get; set; }
	
	[CsvColumn]					//技能显示的Sprite
	public string ButtonSprite{get;set;}
	
    [CsvColumn]						//技能产生的冰冻时间
    public string FreezingTime { get; set; }
	
	[CsvColumn]						//显示击退数值
	public string Knockback{get;set;}
	
	[CsvColumn]						//人物被命中时产生的位移 X方向
	public string BeAttackFlyX{get;set;}
	
	[CsvColumn]						//人物被命中时产生的位移 Y方向
	public string BeAttackFlyY{get;set;}

    /// <summary>
    /// EnemyCalType and SkillLastType are bare ints with no enum, so their codes are not checked by
    /// the type.
    /// </summary>
    [CsvColumn]
    public int EnemyCalType { get; set; }

    [CsvColumn]
    public int SkillLastType { get; set; }
}
