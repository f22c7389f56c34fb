using UnityEngine;

/// <summary>
/// Combat stats row for one weapon, filled column by column from the table through the CsvColumn
/// properties.
/// </summary>
public class WeaponSimpleData
{
    public WeaponSimpleData()
    {

    }
    [CsvColumn]
    public int Id { get; set; }
    [CsvColumn]
    public string Name { get; set; }
    [CsvColumn]
    public int WeaponType { get; set; }
    [CsvColumn]
    public int AttackType { get; set; }
    [CsvColumn]
    public int AnimType { get; set; }
    /// <summary>
    /// 弹药
    /// </summary>
    [CsvColumn]
    public int AmmoCapacity { get; set; }
    /// <summary>
    /// 冷却时间
    /// </summary>
    [CsvColumn]
    public float Cooldown { get; set; }
    /// <summary>
    /// 攻击范围X
    /// </summary>
    [CsvColumn]
    public float RangeX { get; set; }
    /// <summary>
    /// 攻击范围Y
    /// </summary>
    [CsvColumn]
    public float RangeY { get; set; }
    /// <summary>
    /// 攻击力Min
    /// </summary>
    [CsvColumn]
    public float DamageMin { get; set; }
    /// <summary>
    /// 攻击力Max
    /// </summary>
    [CsvColumn]
    public float DamageMax { get; set; }
    /// <summary>
    /// 击晕时间
    /// </summary>
    [CsvColumn]
    public float FreezingTime { get; set; }
    /// <summary>
    /// 击飞
    /// </summary>
    [CsvColumn]
    public string Knockback { get; set; }
    /// <summary>
    /// 穿刺
    /// </summary>
    [CsvColumn]
    public float Piercing { get; set; }
    /// <summary>
    /// 衰减
    /// </summary>
    [CsvColumn]
    public float Attenuation { get; set; }
    /// <summary>
    /// 武器模型名称
    /// </summary>
    [CsvColumn]
    public string PrefabName { get; set; }
    /// <summary>
    /// 开火特效
    /// </summary>
    [CsvColumn]
    public string FirePrefabName { get; set; }
    /// <summary>
    /// 子弹速度
    /// </summary>
    [CsvColumn]
    public float BulletsSpeed { get; set; }
    /// <summary>
    /// 子弹最远距离
    /// </summary>
    [CsvColumn]
    public float BulletsMaxRange { get; set; }
    /// <summary>
    /// 特效偏移
    /// </summary>
    [CsvColumn]
    public float BulletYOffset { get; set; }
    /// <summary>
    /// 子弹
    /// </summary>
    [CsvColumn]
    public string BulletPrefab { get; set; }
    /// <summary>
    /// 开火声音
    /// </summary>
    [CsvColumn]
    public string FireSoundPath { get; set; }
    /// <summary>
    /// 击中声音
    /// </summary>
    [CsvColumn]
    public string HitSoundPath { get; set; }
    /// <summary>
    /// 子弹轨迹
    /// </summary>
    [CsvColumn]
    public string BulletLinePrefab { get; set; }
    /// <summary>
    /// 击中特效
    /// </summary>
    [CsvColumn]
    public string HitEffectPrefab { get; set; }
    /// <summary>
    /// 没子弹时声音
    /// </summary>
    [CsvColumn]
    public string OutOfAmmoSoundPath { get; set; }
    /// <summary>
    /// Rolled again on every read, so two reads in one hit can differ; cache it if one value must
    /// be shared. Random.Range with floats includes both ends, so DamageMin 10 and DamageMax 20
    /// give any value from 10 to 20.
    /// </summary>
    public float Damage { get { return Random.Range(DamageMin, DamageMax); } }
}
