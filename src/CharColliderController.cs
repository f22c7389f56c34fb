/*
 * Gathers every CharColliderTrigger under the character's object, including inactive ones, gives
 * each a back-reference through Init, and later merges what they have recorded. Init must run
 * before GetTriggers or CharacterColliderTriggers are used, because the list is null until then.
 * The triggers in turn write the last position of their box into LastSkillColPos.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色碰撞管理器。
/// 玩家、怪物都有的组件。因此这样一个子工厂，相应的逻辑也放在它身上。
/// 
/// 关于工作逻辑：一般是放在它的Update里。
/// </summary>
public class CharColliderController : MonoBehaviour
{
	private CharacterBase _character;
	
	private List<CharColliderTrigger> _characterColliderTriggers;

    private Vector3 _lastSkillColPos;  //技能碰撞框的最后一次位置

    public CharacterBase Character
    {
        get
        {
            return _character;
        }
    }

    public Vector3 LastSkillColPos
    {
        get
        {
            return _lastSkillColPos;
        }
        set
        {
            this._lastSkillColPos = value;
        }
    }

	public List<CharColliderTrigger> CharacterColliderTriggers
	{
		get
		{
			return _characterColliderTriggers;
		}
	}

    /// <summary>
    /// 初始化碰撞管理器。
    /// </summary>
	public void Init(CharacterBase character)
	{
        _character = character;

		// 找到角色上所有的障碍碰撞触发器。
		CharColliderTrigger[] cts = GetComponentsInChildren<CharColliderTrigger>(true);

        // The list is rebuilt on every Init, and each trigger's own Init empties its recorded
        // characters, so calling this again starts all triggers from an empty state.
        _characterColliderTriggers = new List<CharColliderTrigger>();
		for (int i =0; i< cts.Length;i++)
		{
			_characterColliderTriggers.Add(cts[i]);
			cts[i].Init(this);
		}
    }

    /// <summary>
    /// 获取碰撞触发器内包含的角色。
    /// </summary>
    public List<CharacterBase> GetTriggers()
    {
        // Concatenates each trigger's list in order without removing duplicates, so a character
        // touched by two triggers appears twice; the result is a new list, and changing it does
        // not alter the triggers' lists.
        List<CharacterBase> result = new List<CharacterBase>();
        foreach(CharColliderTrigger cct in _characterColliderTriggers)
        {
            result.AddRange(cct.HasTriggers);
        }

        return result;
    }
}
