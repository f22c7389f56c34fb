/*
 * Moves one character on a 2D battle plane through a small state machine of Moving, EndMove and
 * NotMove states, which this class builds and switches between. The owning code calls Init once,
 * then drives MustUpdate, Update, FixedUpdate and LateUpdate. Update forwards to the current
 * state, and the Moving state calls back into Moving each frame. Free movement steps the transform
 * along _moveDir, while MovingTo instead tweens x and y to a target and fires a one-shot callback
 * on arrival. LateUpdate then clamps the position to scene or camera bounds, reports edge contact
 * and rescales the character by its y.
 */
using Broadcast;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

#pragma warning disable

public class MoveBehaviorBase
{
    #region Var
    /// <summary>
    /// Base speed; MoveSpeed reads it multiplied by 4, so the default of 4 moves 16 units per
    /// second before the factors below.
    /// </summary>
    protected float _defaultMoveSpeed = 4f;
    protected float _defaultMoveAnimSpeed = 4f;
    /// <summary>
    /// Per-axis speed factor; with y at 0.5, vertical movement covers half the distance of
    /// horizontal movement at the same speed.
    /// </summary>
    Vector3 _moveFactor = new Vector3(1f, .5f, 0f);
    protected CharacterBase _character;
    protected Dictionary<MoveState, MoveStateBase> _moveStates;
    protected MoveStateBase _currMoveState;
    protected bool _canFreeMoveWhenSkill;

    bool _playAnimWhenMove = true;
    Vector3 _moveDir;

    public bool InEdgeX;//角色在合法坐标和有效y的外面标记
    public bool InEdgeY;
    public bool OldInEdgeX;
    public bool OldInEdgeY;
    public DirectionType EdgeDirectionType;
    float _limitRandomMinYOffset = 0;
    float _limitRandomMaxYOffset = 0;
    /// <summary>
    /// Extra speed multiplier used by both free movement and MovingTo; MovingTo sets it and
    /// MovingCallback puts it back to 1.
    /// </summary>
    float _moveToVelocityAddition = 1f;
    Callback<object, object> _moveToCallback;
    object _moveToCallbackParam1;
    object _moveToCallbackParam2;
    Vector3 _moveToPos;
    /// <summary>
    /// True while a MovingTo tween owns the position; Moving then skips its own step so the two do
    /// not add up.
    /// </summary>
    bool _moveTo;
    float _moveToTime;

    Ease _moveEasyType = Ease.Linear;

    /// <summary>
    /// When MovingTo sets this, arrival switches to the EndMove state.
    /// </summary>
    bool _stopToEnd;
    Vector2 _syncPos;

    /// <summary>
    /// Tweens started by the last MovingTo, kept so PauseMove and StopTweenMove can reach them.
    /// </summary>
    Tweener MoveXTweener;
    Tweener MoveYTweener;
    #endregion

    #region Self Interface
    public CharacterBase Character
    {
        get
        {
            return _character;
        }
    }

    public MoveStateBase CurrMoveState
    {
        get { return _currMoveState; }
        set { _currMoveState = value; }
    }

    public bool CanFreeMoveWhenSkill
    {
        get { return _canFreeMoveWhenSkill; }
        set { _canFreeMoveWhenSkill = value; }
    }

    public float DefaultMoveSpeed
    {
        get { return _defaultMoveSpeed; }
        set { _defaultMoveSpeed = value; }
    }

    public float DefaultMoveAnimSpeed
    {
        get { return _defaultMoveAnimSpeed; }
        set { _defaultMoveAnimSpeed = value; }
    }

    //移动速度
    public float MoveSpeed
    {
        // For example, a base of 4 reads as 16; the setter stores the value unscaled, so assigning
        // 5 reads back 20.
        get { return _defaultMoveSpeed * 4f; }
        set { _defaultMoveSpeed = value; }
    }

    public Vector3 MoveFactor
    {
        get { return _moveFactor; }
        set { _moveFactor = value; }
    }
    #endregion

    #region Implementation (volatile)
    /// <summary>
    /// Must run before any update or move call: it builds the state table that ChangeMoveState
    /// indexes and the scale line that ScaleLimitLogic evaluates. No state is entered here, so
    /// CurrMoveState stays null until the first ChangeMoveState.
    /// </summary>
    public virtual void Init(CharacterBase character)
    {
        _character = character;
        _playAnimWhenMove = true;
        _nextRange = new Rect();
        // Also draws the random y offsets for this character's vertical bounds.
        SetNextRange(SceneManager.Instance.MoveRange);

        CanFreeMoveWhenSkill = false;

        InEdgeX = false;
        InEdgeY = false;
        OldInEdgeX = InEdgeX;
        OldInEdgeY = InEdgeY;

        InitMoveState();

        InitScaleLimit();
    }

    // 規則性的 Tick Event，跟 FrameRate 無關
    public virtual void MustUpdate()
    {
        // A fixed or stunned character keeps its z as well as its x and y.
        if (_character.FixedBody || _character.Vertigo)
            return;

        BufferZ();
    }

    public virtual void Update()
    {
        // Returning here freezes the current state, including the free-move step; FixedUpdate and
        // LateUpdate still run.
        if (_character.FixedBody || _character.Vertigo)
            return;

        if (CurrMoveState != null)
        {
            CurrMoveState.Update();
        }
    }

    public virtual void FixedUpdate()
    {
        if (CurrMoveState != null)
        {
            CurrMoveState.FixedUpdate();
        }
    }

    public virtual void LateUpdate()
    {
        if (CurrMoveState != null)
        {
            CurrMoveState.LateUpdate();
        }

        // Clamping runs after the state's work for the frame, and scaling after clamping, so the
        // scale matches the final y.
        LimitPosition();
        ScaleLimitLogic();
    }

    /// <summary>
    /// Starts free movement in a direction. It is ignored while the fight is char-paused or not
    /// playing, while the character is dying or entering, or during a hit reaction.
    /// </summary>
    public virtual void TriggerMoving(Vector3 dir)
    {
        if (FightManager.Instance.CurFightMode != null &&
            FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause)
        {
            return;
        }

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
            return;
        if (_character.OneCharacterData.CharacterState == CharacterState.Entering)
            return;
        if (FightManager.Instance.CurFightMode != null &&
            FightManager.Instance.CurFightMode.IsPlaying == false)
        {
            return;
        }

        if (_character.CurHitBehavior != null)
        {
            return;
        }

        // The state change comes before the flags below; a same-state call is a no-op, so repeated
        // input only updates the direction.
        ChangeMoveState(MoveState.Moving);
        // Leaves point-to-point mode and drops any pending arrival callback.
        _moveTo = false;
        // A zero vector normalizes to zero in Unity, which leaves the character in place with its
        // facing unchanged.
        _moveDir = Vector3.Normalize(dir);
        _moveToCallback = null;
    }

    /// <summary>
    /// Called every frame by MovingState.Update.
    /// </summary>
    public virtual void Moving()
    {
        //释放技能的的时候不会去移动
        if (_character.UsingSkill() && !_character.MoveCtrl.CanFreeMoveWhenSkill)
            return;
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
            return;
        if (_character.OneCharacterData.CharacterState == CharacterState.Entering)
            return;
        if (FightManager.Instance.CurFightMode != null &&
            FightManager.Instance.CurFightMode.IsPlaying == false)
        {
            return;
        }
        //如果是从一个点移动到另外一个点的话，那就走不要经过这了，必须在本次TweenFinish之后才执行移动逻辑，继续执行第二独移动逻辑
        if (!_moveTo)
        {
            // Example: direction (1, 0), factor (1, 0.5), multiplier 1, MoveSpeed 16 and a 0.02 s
            // frame give a 0.32 unit step in x; moving straight up gives 0.16 in y.
            _character.transform.position +=
            new Vector3(_moveDir.x * _moveFactor.x * _moveToVelocityAddition, _moveDir.y * _moveFactor.y * _moveToVelocityAddition, 0) * MoveSpeed * Time.deltaTime;
        }

        // Facing follows the sign of the direction's x; purely vertical movement keeps the current
        // facing.
        if (_moveDir.x > 0)
        {
            _character.SetCharacterFlipped(false);
        }
        else if (_moveDir.x < 0)
        {
            _character.SetCharacterFlipped(true);
        }

        // Reached on every frame that passes the guards above, whether this step or a tween moved
        // the character.
        _character.NetWorkCtrl.Moving(false);
    }

    public Callback<object, object> MoveToCallback
    {
        get { return _moveToCallback; }
        set { _moveToCallback = value; }
    }

    public object MoveToCallbackParam1
    {
        get { return _moveToCallbackParam1; }
    }

    public object MoveToCallbackParam2
    {
        get { return _moveToCallbackParam2; }
    }

    public bool MoveTo
    {
        get { return _moveTo; }
    }

    public Vector3 MoveToPos
    {
        get { return _moveToPos; }
    }

    public bool PlayAnimWhenMove
    {
        get { return _playAnimWhenMove; }
    }

    public bool StopToEnd
    {
        get { return _stopToEnd; }
    }

    public float MoveToVelocityAddition
    {
        get { return _moveToVelocityAddition; }
        set { _moveToVelocityAddition = value; }
    }

    /// <summary>
    /// Moves to pos by tweening x and y over a shared duration, then calls moveCallback with the
    /// two parameters. CurrMoveState must already be set. If the state change is refused during a
    /// skill, the tween still runs.
    /// </summary>
    public virtual void MovingTo(Vector3 pos, Callback<object, object> moveCallback, object moveCallbackParam1, object moveCallbackParam2, float velocityAddation = 1.0f, bool stopToEnd = false, bool playMoveAnim = true)
    {
        if (CurrMoveState.MoveState != MoveState.Moving)
        {
            ChangeMoveState(MoveState.Moving);
        }

        _moveTo = true;
        _stopToEnd = stopToEnd;
        // The target's z is replaced with the character's plane z; the tweens below drive only x
        // and y.
        pos = new Vector3(pos.x, pos.y, _character.GetPlanePosition().z);
        _moveDir = Vector3.Normalize(pos - _character.transform.position);
        _moveToPos = pos;

        MoveToCallback = moveCallback;
        _moveToCallbackParam1 = moveCallbackParam1;
        _moveToCallbackParam2 = moveCallbackParam2;
        _moveToVelocityAddition = velocityAddation;
        _playAnimWhenMove = playMoveAnim;

        //本地用来对齐目标矢量
        Vector3 targetPosMoveFactor = pos - _character.GetPlanePosition();
        // Each axis of the offset is clamped to the speed factor, so long moves run at the full
        // factor speed while short moves slow down in proportion. Example: with factor (1, 0.5)
        // and MoveSpeed 16, an x offset of 3 takes 3 / (16 × 1) = 0.1875 s. An x offset of 0.4
        // clamps to 0.4 and takes 0.4 / (16 × 0.4) = 0.0625 s, the same time as any offset under
        // the factor.
        targetPosMoveFactor = new Vector3(Mathf.Clamp(targetPosMoveFactor.x, -_moveFactor.x, _moveFactor.x), Mathf.Clamp(targetPosMoveFactor.y, -_moveFactor.y, _moveFactor.y), targetPosMoveFactor.z);

        float xTime = 0;
        if (targetPosMoveFactor.x != 0)
        {
            xTime = Mathf.Abs(pos.x - _character.GetPlanePosition2D().x) / (velocityAddation * MoveSpeed * Mathf.Abs(targetPosMoveFactor.x));
        }
        float yTime = 0;
        if (targetPosMoveFactor.y != 0)
        {
            yTime = Mathf.Abs(pos.y - _character.GetPlanePosition2D().y) / (velocityAddation * MoveSpeed * Mathf.Abs(targetPosMoveFactor.y));
        }

        // Both tweens share the longer time, so they finish together. With x offset 3 and y offset
        // 1, yTime is 1 / (16 × 0.5) = 0.125, so both tweens use 0.1875 s.
        _moveToTime = xTime > yTime ? xTime : yTime;

        // When the character is already on the target, the callback runs at once, inside this
        // call, and no tween starts.
        if (_character.GetPosition2D().x == pos.x && _character.GetPosition2D().y == pos.y)
        {
            MovingCallback();
        }
        else
        {
            // Kills every tween on the transform, so a previous MovingTo stops without completing,
            // and its callback, already replaced above, never fires.
            DOKill();
            // Only the tween with the longer time carries the arrival callback, so the callback
            // fires once; on a tie, the y tween carries it.
            if (xTime > yTime)
            {
                MoveXTweener = _character.transform.DOMoveX(_moveToPos.x, _moveToTime).SetEase(_moveEasyType).OnComplete(MovingCallback);
            }
            else
            {
                MoveXTweener = _character.transform.DOMoveX(_moveToPos.x, _moveToTime).SetEase(_moveEasyType);
            }

            if (yTime >= xTime)
            {
                MoveYTweener = _character.transform.DOMoveY(_moveToPos.y, _moveToTime).SetEase(_moveEasyType).OnComplete(MovingCallback);
            }
            else
            {
                MoveYTweener = _character.transform.DOMoveY(_moveToPos.y, _moveToTime).SetEase(_moveEasyType);
            }
        }

        // Only the local user's own character announces the move, and only when the fight mode is
        // networked.
        _syncPos = pos;
        if (ProxyUser.Instance.UserId == Character.OneCharacterData.UserId &&
            FightManager.Instance.CurFightMode != null &&
            FightManager.Instance.CurFightMode.ConnectNetwork)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.ROLE_REC_CHAR_MOVE_MSG.ToString());
        }
    }

    /// <summary>
    /// Pauses or resumes both tweens; the IsPlaying checks make repeated calls no-ops.
    /// </summary>
    public void PauseMove(bool pause = true)
    {
        if (MoveXTweener != null)
        {
            if (pause)
            {
                if (MoveXTweener.IsPlaying())
                {
                    MoveXTweener.Pause();
                }
            }
            else
            {
                if (MoveXTweener.IsPlaying() == false)
                {
                    MoveXTweener.Play();
                }
            }
        }
        if (MoveYTweener != null)
        {
            if (pause)
            {
                if (MoveYTweener.IsPlaying())
                {
                    MoveYTweener.Pause();
                }
            }
            else
            {
                if (MoveYTweener.IsPlaying() == false)
                {
                    MoveYTweener.Play();
                }
            }
        }

    }

    /// <summary>
    /// Kill(false) stops the tweens without jumping to their end, so the arrival callback does not
    /// run.
    /// </summary>
    public void StopTweenMove()
    {
        if (MoveXTweener != null)
        {
            MoveXTweener.Kill(false);
        }

        if (MoveYTweener != null)
        {
            MoveYTweener.Kill(false);
        }
    }

    public void MovingCallback()
    {
        //这个回调会在角色走到指定位置后回调，无论是瞬移，自动寻路
        if (MoveToCallback != null)
        {
            // The callback is cleared before it is invoked so that a callback which starts a new
            // MovingTo keeps its own callback. The parameters and velocity are also reset before
            // the call, so that new move's values are kept.
            Callback<object, object> callback = MoveToCallback;
            object param1 = MoveToCallbackParam1;
            object param2 = MoveToCallbackParam2;
            MoveToCallback = null;
            _moveToCallbackParam1 = null;
            _moveToCallbackParam2 = null;
            MoveToVelocityAddition = 1.0f;
            callback(param1, param2);
        }
        // Read after the callback, so a callback that starts a new MovingTo sets the StopToEnd
        // value checked here.
        if (StopToEnd)
        {
            ChangeMoveState(MoveState.EndMove);
        }
        // Restores the default so the next move plays its animation unless that move says
        // otherwise.
        _playAnimWhenMove = true;
    }

    public virtual void SetMovingTo()
    {
    }

    /// <summary>
    /// Stops point-to-point movement and plays the stand animation; force bypasses the dying,
    /// entering and not-playing guards. The tweens are killed without completing, so a pending
    /// arrival callback does not run.
    /// </summary>
    public virtual void EndMove(bool force = false)
    {
        if (_character == null)
        {
            return;
        }

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying && !force)
            return;
        if (_character.OneCharacterData.CharacterState == CharacterState.Entering && !force)
            return;
        if (FightManager.Instance.CurFightMode != null &&
           FightManager.Instance.CurFightMode.IsPlaying == false && !force)
        {
            return;
        }

        DOKill();
        _character.PlayStandAnim();
    }

    /// <summary>
    /// With complete set to true, DOTween jumps each tween to its end and fires its completion
    /// callback before killing it.
    /// </summary>
    public void DOKill(bool complete = false)
    {
        _character.transform.DOKill(complete);
    }

    #endregion

    #region MoveState
    /// <summary>
    /// Each state gets a back reference to this behavior; these three keys are the only ones
    /// ChangeMoveState can switch to without the dictionary throwing.
    /// </summary>
    public void InitMoveState()
    {
        _moveStates = new Dictionary<MoveState, MoveStateBase>();

        MoveStateBase moving = new MovingState();
        moving.Init(this, MoveState.Moving);
        _moveStates.Add(MoveState.Moving, moving);

        MoveStateBase endMove = new EndMoveState();
        endMove.Init(this, MoveState.EndMove);
        _moveStates.Add(MoveState.EndMove, endMove);

        MoveStateBase notMove = new NotMoveState();
        notMove.Init(this, MoveState.NotMove);
        _moveStates.Add(MoveState.NotMove, notMove);
    }

    /// <summary>
    /// Ends the old state before entering the new one. The change is refused during a skill unless
    /// free movement is allowed or force is set. Switching to the current state does nothing, while
    /// force ends and re-enters it, which resets its timer.
    /// </summary>
    public void ChangeMoveState(MoveState moveState, bool force = false)
    {
        if (_character.SkillCtrl.UsingSkill()
             && !_character.MoveCtrl.CanFreeMoveWhenSkill && !force)
        {
            return;
        }

        if (CurrMoveState != null)
        {
            if (moveState == CurrMoveState.MoveState && !force)
            {
                return;
            }
            CurrMoveState.End();
        }
        CurrMoveState = _moveStates[moveState];
        CurrMoveState.Enter();
    }
    #endregion

    #region 位置限制
    Rect _moveRange;
    public Rect MoveRange
    {
        get { return _moveRange; }
    }
    public bool NeedLimitPositionX = false; //是否要限制地图坐标范围x轴
    public bool NeedLimitPositionY = false; //是否要限制地图坐标范围y轴

    bool IsEntering = false;

    Rect _nextRange;
    /// <summary>
    /// Example: bounds with y from -3 to 1 and drawn offsets of -0.05 and -0.08 give a range of
    /// -3.05 to 0.92, so different characters stop at slightly different heights.
    /// </summary>
    public void SetNextRange(Rect nextRange)
    {
        _nextRange = nextRange;

        //添加角色在y轴校正的上下限的偏差
        _limitRandomMinYOffset = Random.Range(-.1f, 0);
        _limitRandomMaxYOffset = Random.Range(-.1f, 0);

        _moveRange.yMin = _nextRange.yMin + _limitRandomMinYOffset;
        _moveRange.yMax = _nextRange.yMax + _limitRandomMaxYOffset;
        // The x bounds are the scene's (HudBattleTest clamps the role's next step to them); the
        // position clamping itself reads scene or camera bounds directly.
        _moveRange.xMin = _nextRange.xMin;
        _moveRange.xMax = _nextRange.xMax;
        IsEntering = false;
    }

    /// <summary>
    /// Runs every LateUpdate but returns early before the game really starts, while the character
    /// is dying, during a directed plot, while paused from the fight button, without a fight mode,
    /// or when the mode turns limits off.
    /// </summary>
    protected virtual void LimitPosition()
    {
        if (FightManager.Instance.CurFightMode != null)
        {
            if (FightManager.Instance.CurFightMode.IsReallyGameStart == false)
            {
                return;
            }
        }

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }

        if (PlotManager.Instance.CurPlotType == PlotType.PlotDirector)
        {
            return;
        }

        if ((FightManager.Instance.CurFightMode != null) &&
            (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.FightBtnPause))
        {
            return;
        }

        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }

        if (FightManager.Instance.CurFightMode.NoNeedPosAndScaleLimit)
        {
            return;
        }

        Vector3 position = _character.transform.position;

        // Reset on each call, so it names only a y edge touched in this call.
        EdgeDirectionType = DirectionType.None;

        // X is clamped for single-play roles and partners, for any sent or received character, and
        // for every character when the mode forces limits or is three-versus-three. Roles, and
        // every character in three-versus-three, are held inside the camera edges, each inset by
        // the mode's EdgeMoveOffset.
        if (NeedLimitPositionX)
        {
            //范围校正
            if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE &&
                ((_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role) || (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)) ||
                (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND || _character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE || FightManager.Instance.CurFightMode.ForceLimitPosition || FightManager.Instance.CurFightMode.FightModeType == FightModeType.ThreeVSThree))
            {
                //我是角色或者伙伴
                if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role || FightManager.Instance.CurFightMode.FightModeType == FightModeType.ThreeVSThree)
                {
                    //约束有玩家多人的主角或者是深初三人模式中的主角
                    position.x = Mathf.Clamp(position.x, CameraManager.Instance.CameraFollower._edgeX.x + FightManager.Instance.CurFightMode.EdgeMoveOffset, CameraManager.Instance.CameraFollower._edgeX.y - FightManager.Instance.CurFightMode.EdgeMoveOffset);
                }
                else if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner && _character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
                {
                    // A single-play partner is held only against the scene's right bound; the left
                    // bound is set far out at -100.
                    position.x = Mathf.Clamp(position.x, -100f, SceneManager.Instance.MoveRange.xMax);
                }
                else if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
                {
                    // Example: a scene range of x from -12 to 12 with an edge offset of 1 gives
                    // -11 to 11.
                    position.x = Mathf.Clamp(position.x, SceneManager.Instance.MoveRange.xMin + FightManager.Instance.CurFightMode.EdgeMoveOffset, SceneManager.Instance.MoveRange.xMax - FightManager.Instance.CurFightMode.EdgeMoveOffset);
                }
                else
                {
                    position.x = Mathf.Clamp(position.x, SceneManager.Instance.MoveRange.xMin, SceneManager.Instance.MoveRange.xMax);
                }
            }
        }

        // Obstacles are never clamped in y. Both bounds are inclusive, so a character resting
        // exactly on a bound counts as at the edge.
        if (NeedLimitPositionY && !_character.CharacterData.IsObstacle)
        {
            if (position.y <= _moveRange.yMin)
            {
                position.y = _moveRange.yMin;
                InEdgeY = true;
                EdgeDirectionType = DirectionType.Down;
            }
            else if (position.y >= _moveRange.yMax)
            {
                InEdgeY = true;
                position.y = _moveRange.yMax;
                EdgeDirectionType = DirectionType.Up;
            }
            else
            {
                InEdgeY = false;
            }
        }

        // Written back even when nothing was clamped.
        _character.transform.position = position;

        // OnTriggerEdge fires only on the call where an edge flag turns on, not while the
        // character stays against that edge.
        if (OldInEdgeX == false && InEdgeX == true)
        {
            _character.OnTriggerEdge(EdgeDirectionType);
        }

        if (OldInEdgeY == false && InEdgeY == true)
        {
            _character.OnTriggerEdge(EdgeDirectionType);
        }

        OldInEdgeX = InEdgeX;
        OldInEdgeY = InEdgeY;
    }

    /// <summary>
    /// Depth value: z becomes the plane y times 100, so a plane y of 1.5 gives a z of 150.
    /// </summary>
    public void BufferZ()
    {
        Vector3 position = _character.transform.position;
        position.z = _character.PlanePosY * 100f;
        _character.transform.position = position;
    }
    #endregion


    #region ScaleLimit

    protected float _scaleParamA;
    protected float _scaleParamB;

    public bool NeedLimitScale = false;

    /// <summary>
    /// Fits a line through (MoveLimitX1, MoveLimitY1) and (MoveLimitX2, MoveLimitY2), with both
    /// scale values multiplied by the character's ScaleFactor, giving scale = A × y + B. Example:
    /// X1 0, X2 -4, Y1 1, Y2 1.2 and a factor of 1 give A = 0.2 / -4 = -0.05 and B = 1.
    /// </summary>
    protected void InitScaleLimit()
    {
        _scaleParamA = (Common.MoveLimitY2 * _character.OneCharacterData.SceneCharacterData.ScaleFactor - Common.MoveLimitY1 * _character.OneCharacterData.SceneCharacterData.ScaleFactor) / (Common.MoveLimitX2 - Common.MoveLimitX1);
        _scaleParamB = Common.MoveLimitY1 * _character.OneCharacterData.SceneCharacterData.ScaleFactor - _scaleParamA * Common.MoveLimitX1;
    }

    float _depthScale;
    protected void ScaleLimitLogic()
    {
        if (NeedLimitScale == false)
        {
            return;
        }
        // Continuing the example, y = -2 gives 1.1 times InitScale, applied uniformly to all three
        // axes.
        _depthScale = (_scaleParamA * _character.transform.position.y + _scaleParamB) * _character.InitScale;
        _character.transform.localScale =
            new Vector3(_depthScale, _depthScale, _depthScale);
    }
    #endregion

    float _moveToStandS;
    /// <summary>
    /// Only in the single-test mode, or with no fight mode, it slides the character forward over
    /// 0.2 s in the direction it faces, by 0.12 × MoveSpeed scaled by the size of the last input's
    /// x. Example: MoveSpeed 16, a last x of 0.5 and facing right move it 0.96.
    /// </summary>
    public void MoveToStand()
    {
        if (FightManager.Instance.CurFightMode != null &&
            FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
        {
            return;
        }

        _moveToStandS = _character.GetPosition2D().x + MoveSpeed * .12f * (_character.Flipped ? -1 : 1) * Mathf.Abs(HudBattleTest.LastDir.x);
        _character.transform.DOLocalMoveX(_moveToStandS, .2f).SetEase(Ease.Linear);
    }
}
