/*
 * Pushes a hit character along x with a speed that decays to zero over the configured distance,
 * then holds it in place for a configured time before ending. Trigger derives the speed,
 * deceleration and duration from the skill component's HitBackParam values. Update advances the
 * inherited timer, and HitBackLogic steps through a moving phase and then a standing phase. On
 * frames where the body is fixed or the character is dying, both the timer and the movement are
 * paused.
 */
using UnityEngine;

/// <summary>
/// 击退
/// </summary>
public class HitBackBehavior : HitBehaviorBase
{
    public enum HitBackType
    {
        HitBackMoving,
        HitBackStand,
    }

    /// <summary>
    /// These are defaults only; Trigger overwrites the speed and, when distance and speed are both
    /// nonzero, the deceleration.
    /// </summary>
    private float _hitBackSpeed = 100;
    private float _acc = -10;
    private float _hitBackTime;
    /// <summary>
    /// 击退时间
    /// </summary>
    public float HitBackTime
    {
        get { return _hitBackTime; }
    }
    private HitBackType _hitBackType = HitBackType.HitBackMoving;

    public override void Init(CharacterBase character)
    {
        base.Init(character);
    }

    public override void Reset()
    {
        base.Reset();
        _hitBackTime = 0;
        // Level 1, below the hit-fly behaviour's level 2.
        _level = 1;
        _hitBehaviorType = global::HitBehaviorType.HitBackBehavior;
        _hitBackType = HitBackType.HitBackMoving;
    }

    public override bool CanTrigger(SkillCompController skillCompCtrl)
    {
        if (skillCompCtrl == null || skillCompCtrl.Data == null)
        {
            return false;
        }
        // Param1 is the distance and Param2 the standing time; with both at zero there is nothing
        // to do.
        if (skillCompCtrl.Data.HitBackParam1 == 0 && skillCompCtrl.Data.HitBackParam2 == 0)
        {
            return false;
        }
        return true;
    }

    public override bool Trigger(int attackUserId, byte characterId, SkillCompController skillCompCtrl)
    {
        if (!base.Trigger(attackUserId, characterId, skillCompCtrl))
        {
            End(false);
            return false;
        }

        if (_skillCompCtrl.Data.HitBackParam1 == 0 && _skillCompCtrl.Data.HitBackParam2 == 0)
        {
            End(false);
            return false;
        }

        _hitBackSpeed = _skillCompCtrl.Data.HitBackParam3;
        if (_hitBackSpeed != 0 && _skillCompCtrl.Data.HitBackParam1 != 0)
        {
            // The deceleration makes the speed reach zero exactly at distance Param1. With speed
            // 10 and distance 5, acc is -10 and the time is 2·5/10 = 1 second, covering 10·1 -
            // 10·1²/2 = 5 units.
            _acc = -_hitBackSpeed * _hitBackSpeed / (2 * _skillCompCtrl.Data.HitBackParam1);
            _hitBackTime = -_hitBackSpeed / _acc;
        }
        else
        {
            // With no distance there is no moving phase; the first update switches to standing for
            // Param2.
            _hitBackTime = 0;
        }

        // A zero speed with a nonzero distance gives zero time, so the behaviour ends at once and reports failure.
        if (_hitBackTime == 0 && _skillCompCtrl.Data.HitBackParam1 != 0)
        {
            End(false);
            return false;
        }

        if (_character.MoveCtrl != null)
        {
            _character.MoveCtrl.DOKill();
        }
        // Movement tweens are killed and the move state is set to NotMove, so nothing else moves
        // the character during the push.
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove);

        return true;
    }

    public override void TriggerAnim()
    {
        // Plays the be-attack animation after the base hook.
        base.TriggerAnim();
        _character.AnimaCtrl.PlayBeAttackAnim();
    }

    public override void Update()
    {
        // Returning before base.Update also stops the timer, so the push pauses rather than runs
        // out.
        if (_character.FixedBody)
        {
            return;
        }

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        base.Update();
        HitBackLogic();
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    private void HitBackLogic()
    {
        if (_enable)
        {
            if (_hitBackType == HitBackType.HitBackMoving)
            {
                if (_timing >= _hitBackTime)
                {
                    _hitBackType = HitBackType.HitBackStand;
                }
                else
                {
                    // The speed drops by the deceleration each frame and is clamped at 0 against
                    // frame-step overshoot; the position moves along x in the hit direction.
                    _hitBackSpeed += _acc * Time.deltaTime;
                    if (_hitBackSpeed < 0)
                    {
                        _hitBackSpeed = 0;
                    }
                    _character.transform.position += new Vector3(_hitBackSpeed * Time.deltaTime * _hitDir, 0, 0);
                }
            }
            else if (_hitBackType == HitBackType.HitBackStand)
            {
                // The standing phase ends at the moving time plus Param2, counted from the
                // trigger.
                if (_timing >= _hitBackTime + _skillCompCtrl.Data.HitBackParam2)
                {
                    End(true);
                }
            }
        }
    }

    public override void End(bool autoEnd)
    {
        base.End(autoEnd);
    }
}
