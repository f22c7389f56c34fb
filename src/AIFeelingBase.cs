/*
 * Wraps one AI behavior as a reaction: Init sets the behavior up against the controller's
 * character, OnFeeling triggers it, and Update ticks it each frame.
 */
using UnityEngine;

/// <summary>
/// AI感应的基类
/// </summary>
public class AIFeelingBase
{
	protected AIFeelingController _manager;
	protected AIBehaviorBase _aiBehavior;
	
	#region Interface
	/// <summary>
	/// 初始化
	/// </summary>
	public virtual void Init(AIFeelingController manager, AIBehaviorBase aiBehavior, AIStateData aiStateData)
	{
		_manager = manager;
		_aiBehavior = aiBehavior;
		
		// The character is passed as the behavior's WorldGoods argument.
		_aiBehavior.Init(_manager.Manager.Character, aiStateData, _manager.Manager);
	}
	
	/// <summary>
	/// 触发
	/// </summary>
	public virtual void OnFeeling()
	{
		if(_aiBehavior != null)
		{
			_aiBehavior.Trigger(null);
		}
	}
	
	public virtual void Update() 
    {
        if (_aiBehavior != null)
        {
            _aiBehavior.Update();
        }
	}
	#endregion
}
