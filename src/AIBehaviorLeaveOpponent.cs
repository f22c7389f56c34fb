/*
 * Runs a timed retreat: on trigger it finds the nearest character, moves away from it for a
 * randomly rolled time, and stops moving when the time runs out or an edge is hit while turning is
 * off. Trigger sets the direction and duration, Update ends the behavior on timeout, and
 * OnTriggerEdge mirrors the horizontal direction at left or right edges.
 */
using UnityEngine;

/// <summary>
/// 移动状态 
/// </summary>
public class AIBehaviorLeaveOpponent : AIBehaviorBase
{
	AIBehaviorParamLeaveOpponent _paramP;
	Vector3 _dir;
	CharacterBase _target;
	float _leaveTime;
	
	#region Interface
	public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
	{
		base.Init (worldGoods, aiStateData, manager);
		_paramP = _stateParam as AIBehaviorParamLeaveOpponent;
	}
	
	public override bool Trigger(Callback endCallback = null)
	{
		if(base.Trigger(endCallback))
		{
			_paramP = _stateParam as AIBehaviorParamLeaveOpponent;
			_leaveTime = Random.Range(_paramP.LeaveTimeMin, _paramP.LeaveTimeMax);
			
			_target = CharacterManager.Instance.GetNearestCharacter(_character, false);
			
			// With no one to move away from, the behavior ends with true, which skips the EndMove
			// call in End, and Trigger reports failure.
			if(_target == null) { End(true); return false; }
			
			if(_paramP.OppositeDirection)
			{
				_dir = (_character.GetPlanePosition2D() - _target.GetPlanePosition2D()).normalized;				
			}
			else
			{
				_dir = (_character.GetPlanePosition2D() - _target.GetPlanePosition2D()).normalized;				
				// The y component is replaced by a random value between -YOffset and YOffset and
				// the vector is renormalized, so the path tilts up or down.
				_dir.y = Random.Range(-_paramP.YOffset, _paramP.YOffset);
				_dir.Normalize();
			}
			
			_character.MoveCtrl.TriggerMoving(_dir);
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if(!Using) { return; }
		
		if(_character.CurHitBehavior != null) 
		{
			return; 
		}
		
		// While the character has a hit behavior, the check above returns first, so the timeout
		// cannot end the retreat.
		if(_timing >= _leaveTime)
		{
			End(false);
		}
	}
	
	public override void End (bool forceNotJudge = false)
	{
		if(!forceNotJudge)
			_character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
		
		base.End (forceNotJudge);
	}
	
	public override void OnTriggerEdge (DirectionType directionType)
	{
		if(!Using) { return; }
		
		base.OnTriggerEdge (directionType);
		
		if(!_paramP.TurnWhenEdge)
		{
			End(false);
			return;
		}
		
		if(directionType == DirectionType.Left || directionType == DirectionType.Right)
		{
			// For example, (0.8, 0.6) hitting Right becomes (-0.8, 0.6); edges other than Left or
			// Right leave _dir and the movement unchanged.
			_dir.x = -_dir.x;
			_character.MoveCtrl.TriggerMoving(_dir);
		}
	}
	#endregion
}
