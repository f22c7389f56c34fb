/*
 * Keeps the list of feelings for one AIController and ticks each of them in order on Update.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI感应控制器
/// </summary>
public class AIFeelingController
{
	protected AIController _manager;
	
	public AIController Manager
	{
		get { return _manager; }
	}
	
	private List<AIFeelingBase> _aiFeelings;
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init(AIController manager)
	{
		_manager = manager;
	}
	
	/// <summary>
	/// 设置控制器
	/// </summary>
	public void SetFeelingController(List<AIFeelingBase> aiFeelings)
	{
		_aiFeelings = aiFeelings;
	}
	
	#region Interface
	public void Update()
	{
		// SetFeelingController must supply a list before the first Update, because iterating a
		// null list throws.
		foreach(AIFeelingBase fl in _aiFeelings)
		{
			fl.Update();
		}
	}
	#endregion
}
