using UnityEngine;

/// <summary>
/// 角色对象类，是一个通用的游戏角色属性数据类。数据和设定数据都放这里。
/// 从一方面出发：只要抛给别的系统的都是数据，包括设定和计算出来的数据。
/// </summary>
[System.Serializable]
public class CharacterUnit
{
	// 攻击
	public int Attack;
	
	// 防御
	public int Defence;

    // 血量
    public int CurHealth;
	
	// 上一槽攻击
	public int OldAttack;

    /// <summary>
    /// 最大血量
    /// </summary>
    public int MaxHealth = 10000;

    /// <summary>
    /// 最后一次出手时最大血量
    /// </summary>
    public int MaxOldHealth = 10000;
}
