/*
 * Defines AI behavior steps for a character, each paired with a parameter class that configures
 * it. A behavior runs Init, then Trigger, which acts only when the base Trigger succeeds, then a
 * per-frame Update, and finishes through End. Most subclasses switch the character's move state to
 * EndMove in End unless forceNotJudge is set. Each behavior gets its parameters by casting the
 * inherited _stateParam to its own parameter type. Each parameter class turns its fields into a
 * semicolon-separated string with ToString and reads them back with Parse. In the editor, InitGUI
 * builds labelled input fields and OnGUI reads the edited values back.
 */
using UnityEngine;
using System;
using Random=UnityEngine.Random;

public class AIBase
{

}
#region 技能参数检查
/// <summary>
/// Applies one buff to the character when triggered, and ends on the first Update after that.
/// </summary>
public class AIBehaviorAddBuff : AIBehaviorBase
{
    private AIBehaviorParamAddBuff _paramP;
    private bool _first = false;
    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        // A failed cast leaves _paramP null. Trigger casts again, so the parameter object present
        // at trigger time is the one used.
        _paramP = _stateParam as AIBehaviorParamAddBuff;
    }
    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            if (!_first)
            {
                _paramP = _stateParam as AIBehaviorParamAddBuff;

                // The buff string is kept with '|' because ';' separates the fields of the
                // serialized parameter. It is turned back into ';' before it goes to the buff
                // factory, so the default "0|0" becomes "0;0".
                var basicParam = BuffFactory.Instance.CreateBuffParam((BuffType)(_paramP.BuffType), _paramP.BuffParamStr.Replace("|",";")) as BuffParamBase;

                // A buff whose BuffTime is zero is not added, but Trigger still returns true and
                // the step runs to its end as usual.
                if (basicParam.BuffTime != 0)
                {
                    _character.AddBuff((BuffType)(_paramP.BuffType), basicParam, true, _paramP.Level);
                }                     
            }            
            return true;
        }
        return false;
    }
    public override void Update()
    {
        base.Update();
        if (!Using)
            return;

        // Ending on the first Update while in use makes this step last a single frame.
        End(false);
    }
    public override void End(bool forceNotJudge = false)
    {
        if (!forceNotJudge)
        {
            // Passing forceNotJudge as true skips the move-state change and only runs the base
            // End.
            _character.MoveCtrl.ChangeMoveState(MoveState.EndMove,false);
        }
        base.End(forceNotJudge);
    }
}

/// <summary>
/// Holds the buff type, priority and raw buff parameter string for AIBehaviorAddBuff. Its defaults
/// serialize to "2;2;0|0".
/// </summary>
public class AIBehaviorParamAddBuff : AIBehaviorParamBase
{
    /// <summary>
    /// 预设Buff类型
    /// </summary>
    public int BuffType = 2;

    /// <summary>
    /// 优先级
    /// </summary>
    public int Level = 2;

    /// <summary>
    /// Buff参数字符串
    /// </summary>
	public string BuffParamStr = "0|0";
	
	public override void OnGUI()
	{
		base.OnGUI();

		if (State.StateGUIItem != null)
		{
            // Empty or non-numeric input in the editor fields keeps the previous value.
            BuffType = Util.ParseOrKeep(State.StateGUIItem.GUI("BuffType"), BuffType);
            Level = Util.ParseOrKeep(State.StateGUIItem.GUI("Level"), Level);
            // The string field is copied as it is, with no parse-or-keep step, so clearing the
            // editor box clears BuffParamStr.
            BuffParamStr = State.StateGUIItem.GUI("BuffParamStr");            
		}
	}
    //打包有内存拼接！
    public override string ToString()
    {         
        // Fields are written in the same order Parse reads them. BuffParamStr must not contain
        // ';', or Parse would split it into extra fields.
        return String.Format("{0};{1};{2}", BuffType, Level, BuffParamStr);
    }
    public override void Parse(string str)
    {
        // Fields are read by position. Missing trailing fields keep their current values and extra
        // fields are ignored. Non-numeric text in the first two positions makes int.Parse throw.
        var paramsList = str.Split(';');

        int currLen = 0;

        if (paramsList != null && paramsList.Length > currLen)
        {
            BuffType = int.Parse(paramsList[currLen]);
            currLen++;
        }
        if (paramsList != null && paramsList.Length > currLen)
        {
            Level = int.Parse(paramsList[currLen]);
            currLen++;
        }
        if (paramsList != null && paramsList.Length > currLen)
        {
            // Only the third piece is stored, so anything after a further ';' is dropped.
            BuffParamStr = paramsList[currLen];
            currLen++;
        }
    }    
    /// <summary>
    /// Runs once per parameter object because of _createGUI. Each field gets a label row and an
    /// input row, and _curVetical is advanced before every control so they stack.
    /// SetBackgroundHeight comes last so the background covers every control created.
    /// </summary>
    public override void InitGUI()
    {
        if (_createGUI)
            return;

        base.InitGUI();
        AddVetical(-1);
        
        State.StateGUIItem.CreateGUIControl("BuffType_Lbl", GuiControlType.Label,"buff类型(1.定身; 2.无敌; 3.加速; 4.减速; 5.回血 6.中毒)", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("BuffType",GuiControlType.InputField, BuffType.ToString(), new Vector3(0, _curVetical, 0));
        
        AddVetical(-1);        
        State.StateGUIItem.CreateGUIControl("Level_Lbl", GuiControlType.Label, "优先级", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Level", GuiControlType.InputField, Level.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("BuffParamStr_Lbl", GuiControlType.Label, "buff参数", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("BuffParamStr", GuiControlType.InputField, BuffParamStr.ToString(), new Vector3(0, _curVetical, 0));


        State.StateGUIItem.SetBackgroundHeight();
    }

}

#endregion
#region BaseClass

/// <summary>
/// Shared base for the AI behaviors. It binds the character at Init, and at each Trigger it
/// refreshes the parameter reference and resets the timer.
/// </summary>
public class AIBehaviorBase : CharacterStateBase
{
    protected AIBehaviorParamBase _aiBehaviorParam;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        // Subclasses dereference _character without checks, so these behaviors expect worldGoods
        // to be a CharacterBase.
        _character = worldGoods as CharacterBase;
    }
    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _aiBehaviorParam = _stateParam as AIBehaviorParamBase;
            // The timer restarts at zero on every successful trigger, so time does not carry over
            // between activations.
            _timing = 0;
            return true;
        }
        return false;
    }
    public override void Update()
    {
        base.Update(); 
    }
    public override void End(bool forceNotJudge = false)
    {
        base.End(forceNotJudge);
    }
    /// <summary>
    /// Hook for edge-contact events. The default does nothing.
    /// </summary>
    public virtual void OnTriggerEdge(DirectionType directionType)
    {
        
    }
}
public class AIBehaviorParamBase : StateParamBase
{
    
}
#endregion


/// <summary>
/// Moves the director camera to a target position and size. The step ends through the camera's
/// completion callback, not through Update.
/// </summary>
public class AIBehaviorCameraMove :AIBehaviorBase
{
    private AIBehaviorParamCameraMove _paramP;
    private Vector3 _targetPos = Vector3.zero;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager); 
        _paramP = _stateParam as AIBehaviorParamCameraMove;
    }
    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamCameraMove;

            // The target starts from the follower's current local position, so any axis left at
            // the -99 sentinel keeps its current value.
            _targetPos = CameraManager.Instance.CameraFollower.transform.localPosition;

            // -99 means "leave this axis". For example, with EndPosX 5 and EndPosY -99 and the
            // follower at (1,2,z), the target is (5,2,z).
            if (_paramP.EndPosX != -99f)
            {
                _targetPos.x = _paramP.EndPosX;
            }
            if (_paramP.EndPosY != -99f)
            {
                _targetPos.y = _paramP.EndPosY;
            }

            // The step ends through MoveEnd when the camera callback fires.
            CameraManager.Instance.CameraDirectorMove(_targetPos, _paramP.Size, _paramP.Duraction, MoveEnd);
            return true;
        }
        return false;
    }
    public void MoveEnd()
    {
        End(false);
    }
    public override void Update()
    {
        // Update only keeps the step alive. Completion comes from MoveEnd when the camera move
        // finishes.
        base.Update();
        if (!Using)
            return;
    }   
    public override void End(bool forceNotJudge = false)
    {
		if (!forceNotJudge)
		{
			_character.MoveCtrl.ChangeMoveState(MoveState.EndMove,false);
		}
        base.End(forceNotJudge);
    }
}

/// <summary>
/// Parameters for AIBehaviorCameraMove. X and Y at -99 leave those axes unchanged. Size is passed
/// to the camera as it is, including -99.
/// </summary>
public class AIBehaviorParamCameraMove : AIBehaviorParamBase
{
    public float EndPosX = -99f;                                    //结束位置X
    public float EndPosY = -99f; 
    public float Duraction = 1.0f;                      //时间
    public float Size = -99f;

    public override void OnGUI()
    {
        base.OnGUI();
        if (State.StateGUIItem != null)
        {
            EndPosX = Util.ParseOrKeep(State.StateGUIItem.GUI("EndPosX"), EndPosX);
            EndPosY = Util.ParseOrKeep(State.StateGUIItem.GUI("EndPosY"), EndPosY);
            Duraction = Util.ParseOrKeep(State.StateGUIItem.GUI("Duraction"), Duraction);
            Size = Util.ParseOrKeep(State.StateGUIItem.GUI("Size"), Size);
        }

    }
    //打包有内存拼接！
    public override string ToString()
    {
        // With the defaults this produces "-99;-99;1;-99". Parse reads the same four positions
        // back.
        return String.Format("{0};{1};{2};{3}", EndPosX, EndPosY, Duraction, Size);
    }
    /// <summary>
    /// Reads up to four floats by position with the invariant culture, so '.' is the decimal
    /// separator. Missing trailing fields keep their current values.
    /// </summary>
    public override void Parse(string str)
    {
        var paramsList = str.Split(';');

        int currLen = 0;

        if (paramsList != null && paramsList.Length > currLen)
        {
            EndPosX = float.Parse(paramsList[currLen], System.Globalization.CultureInfo.InvariantCulture);
            currLen++;
        }
        if (paramsList != null && paramsList.Length > currLen)
        {
            EndPosY = float.Parse(paramsList[currLen], System.Globalization.CultureInfo.InvariantCulture);
            currLen++;
        }
        if (paramsList != null && paramsList.Length > currLen)
        {
            Duraction = float.Parse(paramsList[currLen], System.Globalization.CultureInfo.InvariantCulture);
            currLen++;
        }
        if (paramsList != null && paramsList.Length > currLen)
        {
            Size = float.Parse(paramsList[currLen], System.Globalization.CultureInfo.InvariantCulture);
            currLen++;
        }
    }
    public override void InitGUI()
    {
        if (_createGUI)
            return;

        base.InitGUI(); 
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosX_Lbl", GuiControlType.Label, "结束位置X", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosX", GuiControlType.InputField, EndPosX.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosY_Lbl", GuiControlType.Label, "结束位置Y", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("EndPosY", GuiControlType.InputField, EndPosY.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Duraction_Lbl", GuiControlType.Label, "移动时间", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Duraction", GuiControlType.InputField, Duraction.ToString(), new Vector3(0, _curVetical, 0));


        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Size_Lbl", GuiControlType.Label, "尺寸", new Vector3(0, _curVetical, 0));
        AddVetical(-1);
        State.StateGUIItem.CreateGUIControl("Size", GuiControlType.InputField, Size.ToString(), new Vector3(0, _curVetical, 0));

        State.StateGUIItem.SetBackgroundHeight();
    }

}


/// <summary>
/// Stops any director camera move when triggered, then ends on the first Update after that.
/// </summary>
public class AIBehaviorCameraReset : AIBehaviorBase
{
    private AIBehaviorParamCameraReset _paramP;
    private Vector3 _targetPos = Vector3.zero;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
    }
    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            // Stops any director camera move.
            CameraManager.Instance.StopCameraDirectorMove();
            return true;
        }
        return false;
    }
    public override void Update()
    {
        base.Update();
        if (!Using)
            return;

        End(false);
    }
    public override void End(bool forceNotJudge = false)
    {
		if (!forceNotJudge)
		{
			_character.MoveCtrl.ChangeMoveState(MoveState.EndMove,false);
		}
        base.End(forceNotJudge);
    }
}

public class AIBehaviorParamCameraReset : AIBehaviorParamBase
{
    public override void OnGUI()
    {
        base.OnGUI();
        if (State.StateGUIItem != null)
        {
        }
        
    }
    //打包有内存拼接！
    public override string ToString()
    {
        // There are no fields, so it serializes to an empty string, and Parse does not use its
        // input.
        return String.Empty;
    }
    public override void Parse(string str)
    {
        var paramsList = str.Split(';');
    }

    public override void InitGUI()
    {
        if (_createGUI)
            return;

        base.InitGUI();


        State.StateGUIItem.SetBackgroundHeight();
    }
}

/// <summary>
/// Makes the character commit suicide when triggered, then stays active until the character is no
/// longer in a hit behavior.
/// </summary>
public class AIBehaviorCommitSuicide : AIBehaviorBase
{
    private AIBehaviorParamCommitSuicide _paramP;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager); 
    }
    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamCommitSuicide;
            _character.CommitSuicide(false);
            return true;
        }
        return false;
    }
    public override void Update()
    {
        base.Update();
        if (!Using)
            return;

        // While a hit behavior is active, the step waits without ending, so it finishes only after
        // any hit reaction clears.
        if (_character.CurHitBehavior != null)
            return;

        End(false);
    }
    public override void ConditionLogic()
    {
        base.ConditionLogic(); 
    }
    public override void End(bool forceNotJudge )
    {
        // Unlike its sibling behaviors, End here leaves the move state alone.
        base.End(forceNotJudge);
    }
}

#region Param

/// <summary>
/// Has no fields of its own. Serialization and parsing go to the base class, and the GUI adds only
/// spacing and the background.
/// </summary>
public class AIBehaviorParamCommitSuicide : AIBehaviorParamBase
{
    

    public override string ToString()
    {
        return base.ToString();
    }
    public override void OnGUI()
    {
        base.OnGUI();
    }
    public override void Parse(string str)
    {
        base.Parse(str);
    }
    public override void InitGUI()
    {
        if (_createGUI)
            return;

        base.InitGUI(); 
        AddVetical(-1);

        State.StateGUIItem.SetBackgroundHeight();
    }

}
#endregion


/// <summary>
/// Walks the character toward a chosen target. In non-follow mode it issues one MovingTo to a fixed
/// point and ends on arrival. In follow mode it steers toward the target's live position every
/// frame until the character is close enough.
/// </summary>
public class AIBehaviorFindOpponent : AIBehaviorBase
{
    private AIBehaviorParamFindOpponent _paramP;
    private Vector3 _initPos;
    private CharacterBase _target;
    private Vector3 _dir;
    /// <summary>
    /// Default speed. Trigger replaces it on every successful activation.
    /// </summary>
    private float _moveSpeed = 4;

    //移动到距离
    private float _moveToDistance;
    private Vector2 _targetPos;
    /// <summary>
    /// Half-widths of the box around the target that counts as arrived in follow mode, used when no
    /// distance range is set.
    /// </summary>
    private Vector2 FollowCaseOffsetsXY;

	private bool _targetPicked = false;
    private bool _handleInEdge = false;
    /// <summary>
    /// Half-width of the orthographic camera view, used for the on-screen check.
    /// </summary>
    private float _cameraBanLength;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
		_initPos = _character.GetPlanePosition();
    }
    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamFindOpponent;
            // A MoveToDistanceMin other than -99 selects the distance test. Otherwise a random box
            // size is rolled. For example, Min 1 and Max 3 give a stopping distance somewhere in
            // [1,3].
            if (_paramP.MoveToDistanceMin != -99f)
            {
                _moveToDistance = UnityEngine.Random.Range(_paramP.MoveToDistanceMin, _paramP.MoveToDistanceMax);     

            }
            else
            {
                // Box half-widths are rolled once per trigger and stay fixed for the whole
                // approach.
                FollowCaseOffsetsXY = new Vector2(UnityEngine.Random.Range(_paramP.OffsetXMinFollowCase, _paramP.OffsetXMaxFollowCase), UnityEngine.Random.Range(_paramP.OffsetYMinFollowCase, _paramP.OffsetYMaxFollowCase));
            }
                      

			if (_paramP.FindRole)
			{
				// FindRole targets the manager's Role character. Otherwise the nearest character
				// is chosen, passing UseRandom through.
				_target = CharacterManager.Instance.Role;
			}
			else
			{
				_target = CharacterManager.Instance.GetNearestCharacter(_character, _paramP.UseRandom);
			}

            // With no target, or while the character is being hit, the step ends at once and
            // Trigger reports failure even though the base Trigger succeeded.
            if (_target == null || _character.CurHitBehavior != null)
            {
                End(true);
                return false;
            }
            // Both flags are reset per activation, so the single move issue and the single edge
            // handling happen again on each trigger.
            _targetPicked = false;
            _handleInEdge = false;
            if (FightManager.Instance.CurFightMode != null)
            {
                //混合模式下移动速度要变慢一点
                if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF || FightManager.Instance.CurFightMode.FightModeType == FightModeType.ThreeVSThree)
                {
                    // In these two modes the speed is fixed at 1.0 whatever MoveSpeed says.
                    _moveSpeed = 1.0f;
                } 
                else
                {
                    _moveSpeed = _paramP.MoveSpeed;
                }
            }
            else
            {
                _moveSpeed = _paramP.MoveSpeed;
            }
            return true;
        }
        return false;
    }
    public override void Update()
    {
        base.Update();
        if (!Using)
            return;

        // While a hit behavior runs, the step pauses without ending.
        if (_character.CurHitBehavior != null)
            return;

        // A lost target ends the step normally.
        if (_target == null)
        {
            End(false);
            return;
        }

        if (_paramP.FollowTarget == false)
        {
			// Non-follow mode picks one target point once and walks to it; _targetPicked marks that
			// the move has been issued.
			if (_targetPicked == false)
			{
	            _targetPos = _target.GetPlanePosition2D();
	            if (_paramP.OffsetRandom)
	            {
	                // The offset is symmetric per axis. TargetOffsetX 2 gives an x offset anywhere
	                // between -2 and 2.
	                _targetPos += new Vector2(Random.Range(-_paramP.TargetOffsetX, _paramP.TargetOffsetX), UnityEngine.Random.Range(-_paramP.TargetOffsetY, _paramP.TargetOffsetY));
	            }
	            else
	            {
	                _targetPos += new Vector2(_paramP.TargetOffsetX, _paramP.TargetOffsetY);
	
	            }
	            _dir = (_targetPos - _character.GetPlanePosition2D()).normalized;
				_character.MoveCtrl.MovingTo(_targetPos, NoFollowEndCallback, null, null, _moveSpeed);
				_targetPicked = true;
			}
			else
			{
				// Once the move is issued, any move state other than Moving counts as arrival and
				// ends the step through the same callback.
				if (_character.MoveCtrl.CurrMoveState != null && _character.MoveCtrl.CurrMoveState.MoveState != MoveState.Moving)
				{
					NoFollowEndCallback(null, null);
				}
			}
        }

        // Follow mode re-reads the target's position every frame, so the destination tracks a
        // moving target.
        if (_paramP.FollowTarget != false)
        {
            _targetPos = _target.GetPlanePosition2D();
            if (_paramP.MoveToDistanceMin != -99f)
            {
                // Stops when within the random distance of the target's position this frame.
                if (Vector3.Distance(_targetPos, _character.GetPlanePosition2D()) <= _moveToDistance)
                {
                    _character.MoveCtrl.EndMove(false);
                    End(false);
                }
            }
            else
            {
                // The character counts as arrived when both axes fall inside the box. With the
                // target at (10,0) and offsets (1,0.5), x must be in [9,11] and y in [-0.5,0.5].
                if ((_character.GetPlanePosition2D().x >= _targetPos.x - FollowCaseOffsetsXY.x) && (_character.GetPlanePosition2D().x <= _targetPos.x + FollowCaseOffsetsXY.x)
                   && (_character.GetPlanePosition2D().y >= _targetPos.y - FollowCaseOffsetsXY.y) && (_character.GetPlanePosition2D().y <= _targetPos.y + FollowCaseOffsetsXY.y))
                {
                    _character.MoveCtrl.EndMove(false);
                    End(false);
                }
            }

            // The checks above may have ended the step. Steering continues only if it is still in
            // use.
            if (Using)
            {
                _dir = (_targetPos - _character.GetPlanePosition2D()).normalized;
				_character.MoveCtrl.TriggerMoving(_dir);
            }

            
        }

        // Either branch may have ended the step this frame, so the edge handling below is skipped
        // then.
        if(!Using)
            return;

        // Runs at most once per trigger. The first time the character's x is within the camera's
        // half-width of the follower's x, the speed drops to 1.0 and a MovingTo toward the last
        // _targetPos is issued.
        if (_paramP.ResetMoveSpeedInEdge && _handleInEdge==false)
        {
            // orthographicSize is half the view height, so multiplying by the aspect ratio gives
            // half the width. For example, size 5 at 1920x1080 gives about 8.89.
            _cameraBanLength = CameraManager.Instance.Camera.orthographicSize * ((float)Screen.width / (float)Screen.height);
            if (_character.GetPosition2D().x > CameraManager.Instance.CameraFollower.transform.localPosition.x - _cameraBanLength
            && _character.GetPosition2D().x < CameraManager.Instance.CameraFollower.transform.localPosition.x + _cameraBanLength)
            {
                _handleInEdge = true;
                _moveSpeed = 1.0f;
                _character.MoveCtrl.MovingTo(_targetPos, NoFollowEndCallback, null, null, _moveSpeed);
            }              
        }
		

    }

    /// <summary>
    /// Its two-object signature matches the MoveCtrl.MovingTo callback. Both arguments are ignored.
    /// </summary>
    public void NoFollowEndCallback(object obj1, object obj2)
    {
        End(false);
    }
    public override void End(bool forceNotJudge = false)
    {
    	// Here the move-state reset depends on whether the character is being hit, not on
    	// forceNotJudge. End(true) still stops movement when no hit is active.
    	if (_character.CurHitBehavior == null)
    	{
    		_character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
    	}

        base.End(forceNotJudge);
    }

    public override void OnGUI()
    {
        base.OnGUI();
    }
}
