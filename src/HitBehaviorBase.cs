/*
 * Shared base for a character's hit reactions. It keeps the hit character, the active skill
 * component, the push direction and two timers that subclasses read. Init stores the character and
 * resets; Trigger resets again, picks the direction and enables the behaviour. Update and
 * FixedUpdate advance the timers. End disables the behaviour and, only while it is still the
 * character's current behaviour, restores movement, ends a fixed-body buff and notifies the
 * character.
 */
using UnityEngine;

/// <summary>
/// 受击为基类
/// </summary>
public class HitBehaviorBase
{
    protected HitBehaviorType _hitBehaviorType;
    protected int _level;
    protected CharacterBase _character;
    protected float _timing;
    protected float _fixedTiming;
    protected bool _enable;
    protected SkillCompController _skillCompCtrl;
    /// <summary>
    /// Sign multiplied into x movement by subclasses; Reset sets it to 0.
    /// </summary>
    protected int _hitDir;

    /// <summary>
    /// 受击行为ID
    /// </summary>
    public HitBehaviorType HitBehaviorType
    {
        get { return _hitBehaviorType; }
    }

    /// <summary>
    /// 受击行为等级，级别越高则将之前的等级行为改变
    /// </summary>
    public int Level
    {
        get { return _level; }
    }

    public virtual void Init(CharacterBase character)
    {
        _character = character;
        Reset();
    }

    public virtual void Reset()
    {
        _hitDir = 0;
        _timing = 0;
        _fixedTiming = 0;

        // Resetting also ends any hit-feeling freeze, so the animator speed is restored.
        if (_character.HitFeelingCtrl != null)
        {
            _character.HitFeelingCtrl.End();
        }
    }

    public virtual bool CanTrigger(SkillCompController skillCompCtrl)
    {
        return true;
    }

    public virtual bool Trigger(int attackUserId, byte characterId, SkillCompController skillCompCtrl)
    {
        Reset();
        _skillCompCtrl = skillCompCtrl;
        if (_skillCompCtrl != null)
        {
            if (skillCompCtrl.Data.HitToCharacterBack)
            {
                _hitDir = CharacterManager.Instance.GetCharacter(attackUserId, characterId).GetOffsetRootSymbol();
            }
            else
            {
                // Pushes away from the attacker: an attacker at x 2 and a target at x 5 give -3 <
                // 0, so the direction is +1; equal x gives -1.
                _hitDir = CharacterManager.Instance.GetCharacter(attackUserId, characterId).transform.position.x - _character.transform.position.x < 0 ? 1 : -1;
            }
        }
        else
        {
            _hitDir = CharacterManager.Instance.GetCharacter(attackUserId, characterId).GetOffsetRootSymbol();
        }
        _enable = true;
        return true;
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public virtual void TriggerAnim()
    {
    }

    public virtual void Update()
    {
        if (_character.FixedBody)
        {
            return;
        }

        // Time spent with a fixed body is not counted.
        _timing += Time.deltaTime;
    }

    public virtual void FixedUpdate()
    {
        _fixedTiming += Time.fixedDeltaTime;
    }

    /// <summary>
    /// 结束
    /// </summary>
    /// <param name="autoEnd">是否是播放位移动画结束的，还是被其它动画打断了</param>
    public virtual void End(bool autoEnd)
    {
        _enable = false;
        // A behaviour that has been replaced by another one only disables itself and leaves the
        // character's state alone.
        if (_character.CurHitBehavior == this)
        {
            _character.MoveCtrl.MoveToVelocityAddition = 1;
            if (_skillCompCtrl != null)
            {
                // This fixed-body buff is looked up on the character that owns the skill
                // controller, not on the hit character.
                BuffBase buffBase = _skillCompCtrl.SkillCtrl.Character.GetBuff(BuffType.BuffFixedBody);
                if (buffBase != null)
                {
                    buffBase.End();
                }
            }
            _character.NotifyHitBehaviorEnd(autoEnd);
        }
    }

    public virtual void JustDie()
    {
    }
}
