/*
 * One node of an AI state machine owned by an AIControllerBase, holding matching lists of target
 * states and the conditions that lead to them. Trigger starts the state. Update advances its timer
 * and, unless conditions are judged at the end, picks a transition each frame through
 * GetConditionState and switches the manager's current state. In end-judging mode, End makes the
 * pick instead and then runs the callback given to Trigger. The node also writes its position,
 * parameters and edges back into its AIStateData as delimited text, and destroys the editor
 * widgets tied to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateBase
{
    protected AIStateData _aiStateData;
    protected StateChineseType _stateChineseType;
    /// <summary>
    /// _toStates[i] is reached through _conditions[i]. The two lists grow together and are
    /// reordered together, so their lengths and order always match.
    /// </summary>
    protected List<StateBase> _toStates = new List<StateBase>();
    protected List<ConditionBase> _conditions = new List<ConditionBase>();
    protected ConditionBase _condition;
    protected WorldGoods _worldGoods;
    protected StateParamBase _stateParam;
    private bool _using;
    protected float _timing;
    //判断条件的时机，为true则在结束时判断，为false则在运行时判断
	protected bool _judgeConditionWhenEnd;
    protected bool _canDelete = true;
	protected AIControllerBase _manager;
	protected Callback _endCallback;

    /// <summary>
    /// The editor position: Init reads x and y from AIStateData.Position, and SetPositionData
    /// writes them back.
    /// </summary>
    public Rect Position = new Rect(0,0, 100, 100);

    public AIStateData AIStateData
    {
        get { return _aiStateData; }
    }
    public StateChineseType StateChineseType
    {
        get { return _stateChineseType; }
        set { _stateChineseType = value; }
    }
    public List<StateBase> ToStates
    {
        get { return _toStates; }
        set { _toStates = value; }
    }
    public List<ConditionBase> Conditions
    {
        get { return _conditions; }
        set { _conditions = value; }
    }
    public StateParamBase StateParam
    {
        get { return _stateParam; }
        set { _stateParam = value; }
    }
    public WorldGoods WorldGoods
    {
        get { return _worldGoods; }
    }
 
    public  bool Using
    {
        get { return _using; }
        set { _using = value; }
    }
    public bool JudgeConditionWhenEnd
    {
        get { return _judgeConditionWhenEnd; }
        set { _judgeConditionWhenEnd = value; }
    }
    public bool CanDelete
    {
        get { return _canDelete; }
        set { _canDelete = value; }
    }
    public AIControllerBase Manager
    {
		get { return _manager; }
    }

    public virtual void Init(WorldGoods worldGoods,AIStateData aiStateData, AIControllerBase manager)
    {
        _aiStateData = aiStateData;
        if (_aiStateData != null && !string.IsNullOrEmpty(_aiStateData.Position))
        {
            // The position text has the form "x;y" and is split once for each coordinate.
            Position.x = Util.GetFloatArrayFromString(_aiStateData.Position, ';')[0];
            Position.y = Util.GetFloatArrayFromString(_aiStateData.Position, ';')[1];
        }

        // Init replaces both lists, so any edges added before it are dropped.
        _stateParam = StateFactory.Instance.CreateStateParam(this);
        _toStates = new List<StateBase>();
        _conditions = new List<ConditionBase>();
        _worldGoods = worldGoods;
        Using = false;
	    _manager = manager;
    }

    public virtual bool Trigger(Callback endCallback = null)
    {
        if (!_judgeConditionWhenEnd)
        {
            // A state entered while a transition already holds hands over at once. It ends without
            // judging, the target becomes current and is triggered, and the false return tells the
            // caller this state did not start.
            StateBase conditionState = GetConditionState();
            if (conditionState != null && conditionState != this)
            {
                End(true);
                _manager.CurState = conditionState;
                conditionState.Trigger();
                return false;
            }

            Using = true;
            _timing = 0;
            return true;
        }

        Using = true;
        _timing = 0;
        // The callback is only stored in end-judging mode. End runs it once and clears it.
        _endCallback = endCallback;
        return true;
    }

    public virtual void Update()
    {
        if (!Using)
        {
            return;
        }

        _timing += Time.deltaTime;

	    ConditionLogic();
    }

	public virtual void ConditionLogic()
    {
		if (_judgeConditionWhenEnd)
        {
			return;
		}

		// A target that accepts Trigger becomes current. The old state ends only when the target
		// is a different state, so a transition to itself restarts the timer without calling End.
		StateBase state = GetConditionState();
        if(state != null)
        {
            if (state.Trigger())
            {
                if (state != this)
                {
                    End();
                }
                _manager.CurState = state;
            }
        }

    }

    public virtual StateBase GetConditionState()
    {
        StateBase state = null;
	
		// With a null list there is no edge to follow, and null means stay in this state.
		if(_conditions == null)
        {
            return state;
        }

        // Rates are summed to a total, and one number from 1 to the total is drawn, because the
        // upper bound of Random.Range for ints is exclusive. With rates 30 and 70, a draw from 1
        // to 30 selects the first condition and 31 to 100 the second.
        int allRate = 0;
        for (int i = 0; i < _conditions.Count;i++ )
        {
            allRate += _conditions[i].Param.Rate;
        }

        int targetRate = Random.Range(1, allRate+1);
        int curLeft = 1;

        int curRight = 0;
        for (int i = 0; i < _conditions.Count;i++ )
        {
            curRight += _conditions[i].Param.Rate;
            // A condition is tested only when the draw falls in its slice, except that Rate 0
            // conditions are tested on every pick. Conditions are visited in Level order, and the
            // first one that passes decides the target.
            if (targetRate >= curLeft && targetRate <= curRight || _conditions[i].Param.Rate == 0)
            {
                if (_conditions[i].Pass())
                {
                    state = _toStates[i];
                    break;
                }
            }

            curLeft += _conditions[i].Param.Rate;
        }
        

        return state;
    }

    public virtual void AddToState(StateBase toState,ConditionBase condition)
    {
        // After appending, the paired lists are reordered with higher Level first. Each swap moves
        // a condition and its target together.
        _toStates.Add(toState);
        _conditions.Add(condition);

        for (int i = 0; i < _toStates.Count; i++)
        {
            for (int j = i; j < _toStates.Count; j++)
            {
                StateBase temp = null;
                ConditionBase temp2 = null;
                if (_conditions[i].Param.Level < _conditions[j].Param.Level)
                {
                    temp = _toStates[i];
                    _toStates[i] = _toStates[j];
                    _toStates[j] = temp;

                    temp2 = _conditions[i];
                    _conditions[i] = _conditions[j];
                    _conditions[j] = temp2;
                }
            }
        }
        StateParam.CreateGUI = false;
    }


    protected StateGUIItem _stateGUIItem;
    public StateGUIItem StateGUIItem
    {
        get { return _stateGUIItem; }
        set { _stateGUIItem = value; }
    }

    public virtual void OnGUI()
    {
        _stateParam.InitGUI();
        _stateParam.OnGUI();
    }

    public virtual void End(bool forceNotJudge = false)
    {
        Using = false;
        // The callback is copied and cleared before any transition. A transition back into this
        // state calls Trigger, which overwrites _endCallback, and the copy keeps this run's
        // callback from being lost.
        Callback endCallback = _endCallback;
        _endCallback = null;

        // Trigger passes forceNotJudge when it hands off, so End does not pick a second
        // transition.
        if (_judgeConditionWhenEnd && !forceNotJudge)
        {
            StateBase state = GetConditionState();
            if (state != null)
            {
                _manager.CurState = state;
                state.Trigger();
            }
        }

        // The callback runs after any transition, so it sees the new current state.
        if (endCallback != null)
        {
            endCallback();
        }
    }

    public void SetPositionData()
    {
        // This writes the same "x;y" form that Init reads.
        _aiStateData.Position = Position.x.ToString()+";"+ Position.y.ToString();
        _aiStateData.StateParam = _stateParam.ToString();

        UpdateToStatesData();
    }

    public void UpdateToStatesData()
    {
        string idsStr = string.Empty;
        string conditionTypesStr = string.Empty;
        string conditionParamsStr = string.Empty;
        string sprtor = "|";

        for (int i = 0; i < _toStates.Count; i++)
        {
            // Entries are joined with '|', and the i-th id, type and parameter text belong
            // together. Each parameter text uses ';' inside, for example "3|5" for ids and
            // "0;100|1;100;1;30" for parameters.
            idsStr += _toStates[i].AIStateData.Id.ToString() + (i >= _toStates.Count - 1 ? string.Empty : sprtor);
        }
        for (int i = 0; i < _conditions.Count; i++)
        {
            conditionTypesStr += ((int)_conditions[i].ConditionType).ToString() + (i >= _conditions.Count - 1 ? string.Empty : sprtor);
            conditionParamsStr += _conditions[i].Param.ToString() + (i >= _conditions.Count - 1 ? string.Empty : sprtor);
        }

        _aiStateData.ToStateIds = idsStr;
        _aiStateData.ConditionTypes = conditionTypesStr;
        _aiStateData.ConditionParams = conditionParamsStr;
    }

    public void DestroyThis()
    {
        // Destroys the widget of each outgoing condition and this state's own widget; the target
        // states are left alone.
        StateParam.CreateGUI = false;
        for(int i = 0;i<Conditions.Count;i++)
        {
            Conditions[i].DestroyThis();
        }

        if (StateGUIItem != null)
        {
            GameObject.Destroy(StateGUIItem.gameObject);
        }
    }

    /// <summary>
    /// Empty hook that subclasses can override.
    /// </summary>
    public virtual void OnHitSuccess()
    {

    }
}
