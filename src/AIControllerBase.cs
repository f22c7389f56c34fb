/*
 * Holds the AI state graph as states keyed by id, along with the current state, the initial state
 * and an enable flag. The editor methods add or remove states and transitions, keeping
 * DataManager.AIStateData and each state's stored target ids in step through UpdateToStatesData.
 * Each state's ToStates and Conditions lists run in parallel, with one condition per target at the
 * same index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI控制器的基类
/// </summary>
public class AIControllerBase
{
	protected Dictionary<int, StateBase> _states;
	public Dictionary<int, StateBase> States
	{
		get { return _states; }
	}
	
	public StateBase CurState
	{
		get { return _curState; }
		set { _curState = value; }
	}
	protected StateBase _curState;
	protected StateBase _initState;
	
	protected bool _enable;
	public bool Enable
	{
		get { return _enable; }
		set { _enable = value; }
	}
	
	#region 编辑器
	/// <summary>
	/// 添加默认状态
	/// </summary>
	public virtual void AddDefaultState(StateBase state, bool limit = true, bool createDefaultCondition = true)
	{
		AIStateData newData = state.AIStateData.Clone();
		
		// The new id is one more than the largest id in DataManager.AIStateData; for example, ids
		// 3, 7 and 4 give 8.
		int maxStateId = 0;
		for(int i=0; i<DataManager.AIStateData.Objects.Count; i++)
		{
			if(maxStateId < DataManager.AIStateData.Objects[i].Id)
			{
				maxStateId = DataManager.AIStateData.Objects[i].Id;
			}
		}
		maxStateId ++;
		
		newData.Id = maxStateId;
		newData.AIId = state.AIStateData.AIId;
		newData.StateParam = state.AIStateData.StateParam;
		if(limit)
		{
			// With limit on, copying a Nothing or Hit state yields a Wait state with default wait
			// settings instead.
			if(state.AIStateData.StateType == (int)StateType.AIBehaviorNothing || state.AIStateData.StateType == (int)StateType.AIBehaviorHit)
			{
				newData.StateType = (int)StateType.AIBehaviorWait;
				AIBehaviorParamWait waitParam = new AIBehaviorParamWait();
				newData.StateParam = waitParam.ToString();
			}
			else
			{
				newData.StateType = state.AIStateData.StateType;
			}
		}
		else
		{
			newData.StateType = state.AIStateData.StateType;
		}
		
		newData.ConditionTypes = "0";
		newData.ConditionParams = string.Empty;
		
		// The copy is placed 100 units to the right of the source state's centre.
		Vector2 pos = state.Position.center + new Vector2(100, 0);
		newData.Position = pos.x + ";" + pos.y;
		newData.Descript = state.AIStateData.Descript;
		
		DataManager.AIStateData.Objects.Add(newData);
		
		if(createDefaultCondition)
		{
			AIStateData subData = new AIStateData();
			subData = newData.Clone();
			subData.Id = DataManager.GetMaxStateId()+1;
			StateBase subState = StateFactory.Instance.CreateState(subData, state.WorldGoods, this);
			
			
			state.AddToState(subState, StateFactory.Instance.CreateCondition(state, subState, ConditionType.ConditionNone, string.Empty));
			// The source's stored target list is overwritten with just the new sub state's id.
			state.AIStateData.ToStateIds = subState.AIStateData.Id.ToString();
			Debug.LogError(subState.AIStateData.Id);
			_states.Add(subState.AIStateData.Id, subState);
		}

		state.UpdateToStatesData();
	}
	
	/// <summary>
	/// 删除状态
	/// </summary>
	public virtual void RemoveState(StateBase state)
	{
		if(_states != null)
		{
			// The last remaining state cannot be removed; RemoveCondition applies the same guard.
			if(_states.Count <= 1)
			{
				return;
			}
		}
		
		_states.Remove(state.AIStateData.Id);
		
		if(DataManager.AIStateData.Objects.Remove(state.AIStateData))
		{
			Debug.LogError("移除成功");
		}
		
		foreach(var kvp in _states)
		{
			if(kvp.Value.ToStates.Contains(state))
			{
				// Target and condition are removed at the same index to keep the two lists
				// aligned; only the first link to the removed state is dropped from each source
				// state.
				int index = kvp.Value.ToStates.IndexOf(state);
				kvp.Value.ToStates.RemoveAt(index);
				kvp.Value.Conditions.RemoveAt(index);
				
				kvp.Value.UpdateToStatesData();
			}
		}
	}
	
	/// <summary>
	/// 添加条件
	/// </summary>
	public virtual void AddCondition(StateBase startState, StateBase endState)
	{
		startState.AddToState(endState, StateFactory.Instance.CreateCondition(startState, endState, ConditionType.ConditionNone, string.Empty));
		
		startState.UpdateToStatesData();
	}
	
	/// <summary>
	/// 移除条件
	/// </summary>
	public virtual void RemoveCondition(ConditionBase condition)
	{
		if(_states != null)
		{
			if(_states.Count <= 1)
			{
				return;
			}
		}
		
		foreach(var kvp in _states)
		{
			if(kvp.Value.Conditions.Contains(condition))
			{
				int index = kvp.Value.Conditions.IndexOf(condition);
				
				kvp.Value.ToStates.RemoveAt(index);
				kvp.Value.Conditions.RemoveAt(index);
				
				kvp.Value.UpdateToStatesData();
			}
		}
	}
	#endregion
	
	#region Interface
	public virtual void Update() {}
	#endregion
	
	
	#region Interface
	/// <summary>
	/// 查找AI状态
	/// </summary>
	public virtual StateBase FindAIState(StateType stateType)
	{
		// Returns the first enumerated state of the given type, or null when none matches.
		foreach(var kvp in _states)
		{
			if((int)stateType == kvp.Value.AIStateData.StateType)
			{
				return kvp.Value;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 清理一切状态
	/// </summary>
	public virtual void ClearAll(bool onlyGUI = false)
	{
		if(_states != null)
		{
			foreach(var kvp in _states)
			{
				kvp.Value.DestroyThis();
			}
			
			// With onlyGUI set, the states are destroyed but their entries stay in the dictionary.
			if(!onlyGUI)
				_states.Clear();
		}
	}
	#endregion
}
