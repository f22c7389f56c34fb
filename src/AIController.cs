/*
 * Drives one character's AI state machine each frame: Update passes a series of gates and then
 * ticks any feeling controller and the current state. TestAI loads a state graph by AI id, wires
 * its transitions and starts the first state. The hit, edge and success callbacks interrupt or
 * forward to the current state, and StopAI and ResetStateAI switch the machine off and back on
 * through Enable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Unity 版本的AI
/// </summary>
public class AIController : AIControllerBase
{
	CharacterBase _character;
	float _timing;
	
	AIBehaviorBase _aiBehavior;
	
	AIFeelingController _aiFeelingController;
	
	public int CurAIId;

	public AIController()
	{
	}

	
	public CharacterBase Character
	{
		get { return _character; }
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init(CharacterBase character)
	{
		// CurAIId 0 marks that no graph is loaded; OnHitBehavior ignores hits until TestAI sets an
		// id.
		CurAIId = 0;
		_states = new Dictionary<int, StateBase>();
		_character = character;
		_timing = 0;
		
		CalTime();
		
		if(_character.FixedBody || _character.Vertigo) { return; }
		if(_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role) { return; }
		if(_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE) { return; }
		if(FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.ConnectNetwork) { return; }
		
		return;
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if(!_enable) { return; }
		if(_character.FixedBody || _character.Vertigo) { return; }
		if(_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role) { return; }
		if(_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE) { return; }
		if(FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.ConnectNetwork) { return; }
		// Any failing gate skips the whole tick: disabled AI, FixedBody or Vertigo characters,
		// Role characters, RECEIVE-side characters, networked fights, and characters not in the
		// Fighting state.
		if(_character.OneCharacterData.CharacterState != CharacterState.Fighting) { return; }
		
		// 如果是剧情动画播放
		if(PlotManager.Instance.CurPlotType == PlotType.PlotDirector) { return; }
		
		if(_aiFeelingController != null)
		{
			_aiFeelingController.Update();
		}
		
		if(CurState != null)
		{
			CurState.Update();
		}
	}
	
	#region 计算时间
	/// <summary>
	/// 计算时间
	/// </summary>
	public void CalTime()
	{
		// _nextTime accumulates: starting from 0 with _timing 0 it lands between 1.5 and 2, and
		// each later call adds another such span plus _timing.
		_nextTime += UnityEngine.Random.Range(1.5f, 2f) + _timing; 
		_moveTo = new Vector3(UnityEngine.Random.Range(_character.MoveCtrl.MoveRange.xMin, _character.MoveCtrl.MoveRange.xMin + _character.MoveCtrl.MoveRange.xMax),
								UnityEngine.Random.Range(_character.MoveCtrl.MoveRange.yMin, _character.MoveCtrl.MoveRange.yMax), 0);
		
		// Random.Range with ints excludes the upper bound, so index is a valid slot; with no
		// skills it returns 0 and the check keeps the previous _skillId.
		int index = UnityEngine.Random.Range(0, _character.SkillCtrl.SkillDatas.Count);
		if(_character.SkillCtrl.SkillDatas.Count - 1 >= index)
			_skillId = _character.SkillCtrl.SkillDatas[index].Id;
	}
	private float _nextTime;
	private Vector3 _moveTo;
	private int _skillId;
	#endregion
	
	
	/// <summary>
	/// AITEST的时候，重新启用状态机
	/// </summary>
	public void TestAI(int aiId)
	{
		//加载AI状态机
		CurAIId = aiId;
		
		Dictionary<int, AIStateData> stateDatas = DataManager.GetAIStateDatas(aiId);
		
		if(_states != null)
		{
			foreach(StateBase state in _states.Values)
			{
				state.DestroyThis();
			}
		}
		_states = new Dictionary<int, StateBase>();
		
		foreach(KeyValuePair<int, AIStateData> kvp in stateDatas)
		{
			StateBase s = StateFactory.Instance.CreateState(kvp.Value, _character, this);
			_states.Add(kvp.Key, s);
		}
		
		foreach(KeyValuePair<int, StateBase> kvp in _states)
		{
			List<ConditionBase> l = new List<ConditionBase>();
			List<StateBase> toS = new List<StateBase>();
			
			// ToStateIds lists target ids split by '|'; for example, "3|5" links to states 3 and
			// 5. Each id must be a key of _states or the indexer throws, and conditions are paired
			// with targets by position.
			int[] to = Util.GetIntArrayFromString((kvp.Value).AIStateData.ToStateIds, '|');
			
			if(to != null)
			{
				for(int i=0; i<to.Length; i++)  { toS.Add(_states[to[i]]); }
				l = StateFactory.Instance.CreateConditions(kvp.Value, toS);
				for(int i=0; i<l.Count; i++) { kvp.Value.AddToState(toS[i], l[i]); }
			}
		}
		
		//获取初始状态
		foreach(KeyValuePair<int, StateBase> kvp in _states)
		{
			// The first entry the dictionary enumerates becomes both the initial and the current
			// state.
			_initState = kvp.Value;
			CurState = _initState;
			break;
		}
		
		//开始状态机
		CurState.Trigger(null);
		
		//激活状态机
		Enable = true;
	}
	
	#region Interface
	/// <summary>
	/// 播放击飞
	/// </summary>
	public void OnHitBehavior()
	{
		if(CurAIId == 0) { return; }
		
		// The running state is ended with true and replaced by the first Hit-type state; if a Hit
		// state is already current, nothing changes.
		if(CurState != null && CurState.AIStateData.StateType != (int)StateType.AIBehaviorHit)
		{
			//这种情况需要中断当前状态
			CurState.End(true);
			
			StateBase newS = FindAIState(StateType.AIBehaviorHit);
			if(newS == null)
			{
				Debug.LogError("发生错误 状态机里必须有" + StateChineseType.击中状态);
				return;
			}
			
			CurState = newS;
			CurState.Trigger(null);
		}
	}
	
	/// <summary>
	/// 击飞完成
	/// </summary>
	public void OnHitBehaviorOver(bool autoEnd)
	{		
		// Only an automatic finish of the hit switches the machine to the first Nothing-type
		// state.
		if(!autoEnd) { return; }
		
		if(CurState != null && CurState.AIStateData.StateType != (int)StateType.AIBehaviorNothing)
		{
			CurState.End(true);
			
			StateBase newS = FindAIState(StateType.AIBehaviorNothing);
			if(newS == null)
			{
				Debug.LogError("发生错误 状态机里必须有" + StateChineseType.行为_空);
				return;
			}
			
			CurState = newS;
			CurState.Trigger(null);
		}
	}
	
	public void OnTriggerEdge(DirectionType directionType)
	{
		AIBehaviorBase behavior = CurState as AIBehaviorBase;
		
		if(behavior != null)
		{
			behavior.OnTriggerEdge(directionType);
		}
	}
	
	/// <summary>
	/// 重启状态机和行为
	/// </summary>
	public void ResetStateAI()
	{
		Enable = true;
		// Restarts from the state TestAI chose; before any TestAI call _initState is null and
		// nothing is triggered.
		CurState = _initState;
		
		if(CurState != null)
		{
			CurState.Trigger(null);
		}
	}
	
	/// <summary>
	/// 命中成功
	/// </summary>
	public void OnHitSuccess()
	{
		if(CurState != null)
		{
			CurState.OnHitSuccess();
		}
	}
	
	/// <summary>
	/// 停止AI
	/// </summary>
	public void StopAI()
	{
		Enable = false;
		_character.MoveCtrl.ChangeMoveState(MoveState.EndMove, true);
		_character.SkillCtrl.CurSkillData = null;
	}
	#endregion
}
