/*
 * Idles for a random time between the configured minimum and maximum, then ends itself; the
 * timeout is not checked while the character has a hit behavior.
 */
using UnityEngine;

/// <summary>
/// 等待时间
/// </summary>
public class AIBehaviorWait : AIBehaviorBase
{
	AIBehaviorParamWait _paramP;
	float _waitTime = 2;
	
	#region Interface
	public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
	{
		base.Init (worldGoods, aiStateData, manager);
		_paramP = _stateParam as AIBehaviorParamWait;
	}
	
	public override bool Trigger(Callback endCallback = null)
	{
		if(base.Trigger(endCallback))
		{
			_paramP = _stateParam as AIBehaviorParamWait;
			// The time is rolled again on each trigger; equal bounds, such as the default 2 and 2,
			// give exactly 2.
			_waitTime = Random.Range(_paramP.WaitTimeMin, _paramP.WaitTimeMax);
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
		
		if(_timing >= _waitTime)
		{
			End(false);
		}
	}
	
	public override void End (bool forceNotJudge = false)
	{
		base.End (forceNotJudge);
	}
	#endregion
}
