using UnityEngine;

/// <summary>
/// 角色基类
/// </summary>
public class CharacterBase2 : MonoBehaviour
{
	// 动画医生。同有开关和输出，其他人可活动动画，控制动画的播放。
	public AnimaController AnimaCtrl;
	
	// 角色数据类
	public CharacterData CharacterData;
}
