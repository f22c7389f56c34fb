/*
 * Finds the attack point among the character's children and forwards hit queries to it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色攻击点
/// 
/// </summary>
public class CharAttackPointController : MonoBehaviour 
{
    private CharacterBase _character;
    private CharAttackPoint _characterAttackPoint;

    public CharacterBase Character
    {
        get 
        {
            return _character;
        }
    }
    public CharAttackPoint CharacterAttackPoint
    {
        get 
        {
            return _characterAttackPoint;
        }
    }

    public void Init(CharacterBase character)
    {
        _character = character;
        //角色携带的攻击点
        CharAttackPoint[] cc = base.GetComponentsInChildren<CharAttackPoint>(true);
        if (cc != null && cc.Length > 0)
        {
            _characterAttackPoint = cc[0];
            _characterAttackPoint.Init(this);
        }
    }

    /// <summary>
    /// Depends on Init having found a point; the field stays null when there is none.
    /// </summary>
    public List<CharacterBase> GetHitCharacters(int range, Dictionary<int, List<CharacterBase>> characters, EffectTargetType effectTargetType)
    {
        return _characterAttackPoint.GetHitCharacters(range, characters, effectTargetType);
    }
}
