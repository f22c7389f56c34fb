/*
 * Holds one transition edge of the AI state graph: the source state, the target state, the
 * condition type, its parameter object and the editor widget drawn for it. Subclasses override
 * Pass to decide whether the edge may fire, and this base version always passes. OnGUI keeps the
 * edge's position at the midpoint between the two states, then builds the parameter's GUI and
 * reads it back.
 */
using UnityEngine;

public class ConditionBase
{
    protected ConditionGUIItem _conditionGUIItem;
    protected StateBase _state;
    protected ConditionParamBase _param;
    protected ConditionType _conditionType;
    protected StateBase _toState;
    /// <summary>
    /// The width is 60 and the height is 0; OnGUI rewrites x and y from the two states' centres.
    /// </summary>
    public Rect Position = new Rect(0,0, 60, 0);
    protected bool _openGUI = true;

    public ConditionGUIItem ConditionGUIItem
    {
        get { return _conditionGUIItem; }
        set { _conditionGUIItem = value; }
    }
    public StateBase State
    {
        get { return _state; }
        set { _state = value; }
    }
    public ConditionParamBase Param
    {
        get { return _param; }
        set { _param = value; }
    }
    public ConditionType ConditionType
    {
        get { return _conditionType; }
        set { _conditionType = value; }
    }
    public StateBase ToState
    {
        get { return _toState; }
        set { _toState = value; }
    }
    public bool OpenGUI
    {
        get { return _openGUI; }
        set { _openGUI = value; }
    }


    public virtual void Init(StateBase state,StateBase toState, ConditionType conditionType,ConditionParamBase param)
    {
        _state = state;
        _toState = toState;
        _conditionType = conditionType;
        _param = param;
    }

    public virtual  bool Pass()
    {
        return true;
    }

    public virtual void OnGUI()
    {
        // The midpoint of the two state rectangles' centres: for example, centres at x 100 and x
        // 300 give x 200. It is computed even when the GUI is closed.
        Position.x = (State.Position.center.x+ToState.Position.center.x)/2;
        Position.y = (State.Position.center.y+ToState.Position.center.y)/2;

        if(!OpenGUI)
        {
            return;
        }

        // InitGUI returns at once after its first build, so calling it every frame adds nothing.
        // OnGUI then copies the control values back into the parameter.
        _param.InitGUI();
        _param.OnGUI();
    }

    public void DestroyThis()
    {
        // Only the widget object is destroyed; the state and parameter references stay as they
        // are.
        if (_conditionGUIItem != null)
        {
            GameObject.Destroy(_conditionGUIItem.gameObject);
        }
    }
}
