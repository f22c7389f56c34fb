/*
 * Records each distinct character whose collider, carrying an AnimaController, enters this 2D
 * trigger, and for a mid-section attack behaviour calls the hit callback once per newly recorded
 * character. The list is cleared on Init, enable and disable, so it holds only entries from the
 * current activation. OnEnable fetches the attack behaviour from the owning character's current
 * skill component, so Init must have set the controller before the object is enabled for that
 * lookup to take place. GetHitCharacters is a separate query that tests bounds overlap directly
 * instead of relying on entry events.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色碰撞触发器。它触发时，把触发的角色存起来。
/// 
/// 有关这个组件：
/// 1 我们可以在存储触发的角色之前进行一次过滤
/// 2 角色移动也会依赖这个组件，因为移动的碰撞检测外力，实际上跟这个触发器的碰撞没有关系。
/// 
/// 它的用法主要有2个：
/// 1 攻击时确定受影响的角色
/// 2 应对角色碰撞阻挡而采取行动
/// </summary>
public class CharColliderTrigger : MonoBehaviour
{
    private CharColliderController _manager;

    private List<CharacterBase> _hasTriggers = new List<CharacterBase>();

    private BoxCollider2D _boxCollider;

    private AttackBehaviorCollider _attackBehaviorCollider;
    private AnimaController _tempAnimaCtrl;

    /// <summary>
    /// 存储的碰撞角色
    /// </summary>
    public List<CharacterBase> HasTriggers
    {
        get
        {
            return _hasTriggers;
        }
    }
		
	public AttackBehaviorCollider AttackBehaviorCollider
	{
		get
		{
			return this._attackBehaviorCollider;
		}
	}

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(CharColliderController manager)
    {
        _manager = manager;
        _boxCollider = GetComponent<BoxCollider2D>();

        _hasTriggers.Clear();
    }

    /// <summary>
    /// 碰撞器的触发回调
    /// </summary>
    public void OnTriggerEnter2D(Collider2D colliderr)
    {
        // The AnimaController lookup is cached by game object: if the same object enters again,
        // GetComponent is skipped; otherwise the cache is replaced, and it becomes null when the
        // new object has none.
        if (_tempAnimaCtrl != null && _tempAnimaCtrl.gameObject.Equals(colliderr.gameObject))
        {
        }
        else
        {
            _tempAnimaCtrl = colliderr.transform.GetComponent<AnimaController>();
        }

        if (_tempAnimaCtrl == null)
        {
            return;
        }

        // 校验事件的合法性
        if (_boxCollider == null || _manager == null)
        {
            return;
        }

        // 记录被碰撞的角色
        CharacterBase triggeredCharacter = _tempAnimaCtrl.Character;
        if (triggeredCharacter != null)
        {
            if (!_hasTriggers.Contains(triggeredCharacter))
            {
                _hasTriggers.Add(triggeredCharacter);

				// 碰撞会掉相关的方法，有碰撞的行为时，根据此方法
				if(this._attackBehaviorCollider != null)
				{
					// Parsed each time a new character is recorded; only value 2 leads to
					// HitCallback here, and int.Parse throws if the string is not a whole number.
					int collisionType = int.Parse(this._attackBehaviorCollider.TranBehavior.SkillCompCtrl.Data.AttackBehaviorParam);
					//collisionType == 1 为上段
					//collisionType == 2 为中段
					//collisionType == 3 为下段
					if (collisionType == 2)
					{
						this._attackBehaviorCollider.HitCallback(triggeredCharacter);
					}
				}
            }
            // Runs on every accepted entry, including repeats of an already recorded character, so
            // the controller holds the position of the most recent contact.
            _manager.LastSkillColPos = _boxCollider.transform.position;
        }
    }

    /// <summary>
    /// 清空缓冲
    /// </summary>
    public void ClearTriggers()
    {
        _hasTriggers.Clear();
    }

    /// <summary>
    /// 是否结束碰撞
    /// </summary>
    public bool Over
    {
        get
        {
            return _over;
        }
    }

    /// <summary>
    /// Starts true so the trigger counts as finished before its first enable.
    /// </summary>
    private bool _over = true;

    /// <summary>
    /// 被启用
    /// </summary>
    private void OnEnable()
    {
        if (_manager != null && _manager.Character != null
            && _manager.Character._eventCtrl != null && _manager.Character._eventCtrl.SkillCompCtrl != null)
        {
            this._attackBehaviorCollider = _manager.Character._eventCtrl.SkillCompCtrl.TransBheavior.AttackBehavior as AttackBehaviorCollider;
        }

        _over = false;
        ClearTriggers();
    }

    /// <summary>
    /// 被禁用
    /// </summary>
    private void OnDisable()
    {
        _over = true;
        ClearTriggers();
    }

    /// <summary>
    /// Checks every non-null, active character in all lists of the dictionary, ignoring the keys;
    /// it passes if Common.IncludeCharacterType accepts the type pair for effectTargetType and its
    /// body bounds intersect this box's bounds. A character listed under two keys is added twice.
    /// </summary>
    public List<CharacterBase> GetHitCharacters(int range, Dictionary<int, List<CharacterBase>> characters
        , EffectTargetType effectTargetType)
    {
        List<CharacterBase> result = new List<CharacterBase>();
        foreach (List<CharacterBase> list in characters.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }

                if(!list[i].gameObject.activeInHierarchy)
                {
                    continue;
                }

                if(Common.IncludeCharacterType(effectTargetType, this._manager.Character.OneCharacterData.SceneCharacterData.CharacterType,
                    list[i].OneCharacterData.SceneCharacterData.CharacterType))
                {
                    if (!ShowRectangle.IsIntersects(this._boxCollider.bounds, list[i].CharBodyCtrl.BodyCollider.bounds))
                    {
                        continue;
                    }

                    result.Add(list[i]);
                }
            }
        }

        return result;
    }
}
