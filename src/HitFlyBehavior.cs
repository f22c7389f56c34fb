/*
 * Launches a hit character into the air and runs it through fly, landing, lying and getting-up
 * stages before ending. Trigger lifts the vertical-position and scale limits. TriggerAnim starts a
 * first or repeat launch through TriggerFlyType, and the gravity component is given TouchPlane and
 * LayOver as callbacks. Update then waits out a short lying time, starts the get-up, and ends the
 * behaviour once the get-up animation is done. Repeated landings can grant a temporary
 * invincibility buff.
 */
using UnityEngine;

/// <summary>
/// 击飞
/// </summary>
public class HitFlyBehavior : HitBehaviorBase
{
    /// <summary>
    /// Seconds spent lying between LayOver and the get-up.
    /// </summary>
    private const float _layOverToGetUpTime = 0.4f;

    private HitFlyType _hitFlyType;
    /// <summary>
    /// 击飞类型
    /// </summary>
    public HitFlyType HitFlyType
    {
        get { return _hitFlyType; }
    }
    private float _getUpTiming;
    private float _layOverTiming;
    private bool _layOver;

    /// <summary>
    /// Counts landings toward the invincibility buff. It is cleared on Init, on get-up and when the
    /// buff is granted, but not by Reset.
    /// </summary>
    private int _touchPlaneCount;

    /// <summary>
    /// Invoked once when the lying time ends, then cleared.
    /// </summary>
    public Callback ReadyGetUpCallback;

    public override void Init(CharacterBase character)
    {
        base.Init(character);
        _touchPlaneCount = 0;
    }

    public override void Reset()
    {
        base.Reset();
        _level = 2;
        _hitBehaviorType = global::HitBehaviorType.HitFlyBehavior;
        _getUpTiming = 0;
        _layOverTiming = 0;
        _layOver = false;
        _hitFlyType = global::HitFlyType.None;
    }

    public override bool CanTrigger(SkillCompController skillCompCtrl)
    {
        if (skillCompCtrl == null || skillCompCtrl.Data == null)
        {
            // Without skill data the fly is still allowed, and TriggerFlyType uses a default
            // force.
            return true;
        }
        if (skillCompCtrl.Data.HitFlyParam1 == 0 && skillCompCtrl.Data.HitFlyParam2 == 0)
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

        if (_skillCompCtrl != null && _skillCompCtrl.Data != null && _skillCompCtrl.Data.HitFlyParam1 == 0 && _skillCompCtrl.Data.HitFlyParam2 == 0)
        {
            End(false);
            return false;
        }

        if (_character.MoveCtrl != null)
        {
            _character.MoveCtrl.DOKill();
        }
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove);
        // The limits are lifted for the flight and restored by End and by the get-up stage.
        _character.MoveCtrl.NeedLimitPositionY = false;
        _character.MoveCtrl.NeedLimitScale = false;
        return true;
    }

    public override void TriggerAnim()
    {
        base.TriggerAnim();

        // A first hit starts from standing; a hit in any later stage relaunches with the flying
        // animation.
        if (_hitFlyType == global::HitFlyType.None)
        {
            TriggerFlyType(global::HitFlyType.StandToFly);
        }
        else
        {
            TriggerFlyType(global::HitFlyType.Flying);
        }
        if (_character.BeAttackClip != null)
        {
            AudioManager.PlaySound(_character.BeAttackClip);
        }
    }

    public override void Update()
    {
        if (_character.FixedBody)
        {
            // A fixed body pauses gravity and the timers; gravity resumes on the next free frame.
            if (_character.Gravity != null)
            {
                _character.Gravity.Pause = true;
            }
            return;
        }
        if (_character.Gravity != null)
        {
            _character.Gravity.Pause = false;
        }
        base.Update();
        if (_hitFlyType == global::HitFlyType.GetUping)
        {
            _getUpTiming += Time.deltaTime;
            // Ends only after at least 0.3 s of getting up and once layer 1 is no longer playing
            // GetUp.
            if (!_character.AnimaCtrl.IsPlayingName(1, "GetUp") && _getUpTiming >= 0.3f)
            {
                End(true);
            }
        }

        if (_layOver)
        {
            _layOverTiming += Time.deltaTime;
            if (_layOverTiming >= _layOverToGetUpTime)
            {
                if (ReadyGetUpCallback != null)
                {
                    ReadyGetUpCallback();
                    ReadyGetUpCallback = null;
                }
                // A dying character never gets up, and _layOver stays set, so it keeps lying.
                if (_character.OneCharacterData.CharacterState != CharacterState.Dying)
                {
                    TriggerFlyType(global::HitFlyType.GetUp);
                    _layOver = false;
                }
            }
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void End(bool autoEnd)
    {
        if (_character.Gravity != null)
        {
            // Gravity is disabled and the limits are restored even when End comes from an
            // interruption.
            _character.Gravity.enabled = false;
        }
        _character.MoveCtrl.NeedLimitPositionY = true;
        _character.MoveCtrl.NeedLimitScale = true;
        base.End(autoEnd);
    }

    public void TriggerFlyType(HitFlyType hitFlyType)
    {
        _hitFlyType = hitFlyType;
        Vector2 force = new Vector2(2, 2);
        if (_skillCompCtrl != null && _skillCompCtrl.Data != null)
        {
            float param1 = _skillCompCtrl.Data.HitFlyParam1;
            // Values above 100 get a random sign with equal odds, so 130 becomes +30 or -30.
            if (_skillCompCtrl.Data.HitFlyParam1 > 100)
            {
                param1 = (Random.Range(0, 2) == 0 ? 1 : -1) * (_skillCompCtrl.Data.HitFlyParam1 - 100);
            }
            float param2 = _skillCompCtrl.Data.HitFlyParam2;
            if (_skillCompCtrl.Data.HitFlyParam2 > 100)
            {
                param2 = (Random.Range(0, 2) == 0 ? 1 : -1) * (_skillCompCtrl.Data.HitFlyParam2 - 100);
            }
            // The x force follows the hit direction, so a param1 of 3 with direction -1 pushes by
            // -3.
            force = new Vector2(param1 * _hitDir, param2);
        }
        else
        {
            // Default force used when there is no skill data.
            force = new Vector2(3 * _hitDir, 2);
        }

        if (_hitFlyType == global::HitFlyType.StandToFly)
        {
            if (_character.Gravity != null)
            {
                _character.Gravity.Play(_character.PlanePosY, force, TouchPlane, LayOver);
            }
            _character.AnimaCtrl.PlayStandToFlyAnim();
        }
        else if (_hitFlyType == global::HitFlyType.Flying)
        {
            if (_character.Gravity != null)
            {
                _character.Gravity.Play(_character.PlanePosY, force, TouchPlane, LayOver);
            }
            _character.AnimaCtrl.PlayFlyingAnim();
        }
        else if (_hitFlyType == global::HitFlyType.Lay)
        {
            _character.AnimaCtrl.PlayLayAnim();
        }
        else if (_hitFlyType == global::HitFlyType.GetUp)
        {
            _character.AnimaCtrl.PlayGetUpAnim();
            // The stage moves straight to GetUping, so Update starts the get-up timer.
            _hitFlyType = global::HitFlyType.GetUping;
            _character.MoveCtrl.NeedLimitPositionY = true;
            _character.MoveCtrl.NeedLimitScale = true;
            _touchPlaneCount = 0;
            if (FightManager.Instance.CurFightMode != null)
            {
                FightManager.Instance.CurFightMode.OnGetUp(_character);
            }
            _getUpTiming = 0;
        }
        else if (_hitFlyType == global::HitFlyType.GetUping)
        {
        }
    }

    /// <summary>
    /// 碰到地面
    /// </summary>
    public void TouchPlane()
    {
        TriggerFlyType(global::HitFlyType.Lay);
        if (FightManager.Instance.CurFightMode != null)
        {
            if (FightManager.Instance.CurFightMode.TouchPlaneToInvincible(_character))
            {
                _touchPlaneCount++;
                // On the third counted landing a 3.5 s invincibility buff is granted. For SEND
                // characters it is sent as a request, for SINGLE characters it is added locally,
                // and other types get none.
                if (_touchPlaneCount >= 3)
                {
                    BuffInvincibleParam buffInvincibleParam = new BuffInvincibleParam();
                    buffInvincibleParam.DelayTime = 0;
                    buffInvincibleParam.BuffTime = 3.5f;
                    if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
                    {
                        ReqAddBuff reqAddBuff = new ReqAddBuff();
                        reqAddBuff.UserId = new int[] { _character.OneCharacterData.UserId };
                        reqAddBuff.CharacterId = new byte[] { _character.CharacterData.Id };
                        reqAddBuff.BuffType = (int)BuffType.BuffInvincible;
                        reqAddBuff.BuffParam = buffInvincibleParam.ToString();
                        reqAddBuff.SendMessage();
                    }
                    else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
                    {
                        _character.AddBuff(BuffType.BuffInvincible, buffInvincibleParam);
                    }
                    _touchPlaneCount = 0;
                }
            }
        }

        if (_character != null)
        {
            // Landing also ends any fixed-body buff on this character.
            BuffBase buffBase = _character.GetBuff(BuffType.BuffFixedBody);
            if (buffBase != null)
            {
                buffBase.End();
            }
        }
    }

    public void LayOver()
    {
        // Restarts the lying timer that Update checks.
        _layOverTiming = 0;
        _layOver = true;
    }
}
