/*
 * Base for a state's parameter object, which reads the state's StateParam string and lays out an
 * editing panel for the state. SetState stores the state and calls the virtual Parse. Parse and
 * OnGUI are empty here, and ToString returns an empty string. InitGUI creates or reuses the
 * state's StateGUIItem once, places it under a parent and draws a transition to each target state.
 * _curHorizon and _curVetical form a layout cursor that AddVetical and AddVeticalDescript advance.
 */
using UnityEngine;

/// <summary>
/// 状态参数基类
/// </summary>
public class StateParamBase {

    /// <summary>
    /// 当前滚动到的横向位置
    /// </summary>
    public float _curHorizon = 0;
    /// <summary>
    /// 横向滚动值
    /// </summary>
	public float _horizon = 80;

    /// <summary>
    /// zong向滚动值
    /// </summary>
    public float _vetical = 20;


    /// <summary>
    /// 当前滚动到的纵向位置
    /// </summary>
    public float _curVetical = 0;


    /// <summary>
    /// InitGUI sets this when it finishes, and later calls then return early. Setting CreateGUI to
    /// false lets InitGUI run again.
    /// </summary>
    protected bool _createGUI = false;


    /// <summary>
    /// 获得当前滚动到的纵向的位置
    /// </summary>
    public float CurVetical
    {
        get { return _curVetical; }
    }

    public bool CreateGUI
    {
        get { return _createGUI; }
        set { _createGUI = value; }
    }

    /// <summary>
    /// 是否可以拖拽
    /// </summary>
    public bool CanDrage = true;

    /// <summary>
    /// 父节点
    /// </summary>
    public Transform Parent;

    /// <summary>
    /// 父状态
    /// </summary>
    protected StateBase _state;

    /// <summary>
    /// 状态属性
    /// </summary>
    public StateBase State
    {
        get { return _state; }
        set { _state = value; }
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="state"></param>
    public void SetState(StateBase state)
    {
        // A null state keeps the current _state and skips parsing.
        if (state != null)
        {
            _state = state;
        }
        if (state != null)
        {
            // Parse is virtual and empty here, so the base class keeps no values from StateParam.
            Parse(state.AIStateData.StateParam);
        }
    }

    /// <summary>
    /// 画Gui
    /// </summary>
    public virtual void OnGUI()
    {

    }

    /// <summary>
    /// 改变纵坐标的位置
    /// </summary>
    public virtual void AddVetical(int fuhao = 1)
    {
        // Moves the cursor by fuhao steps of _vetical. With the default of 20, AddVetical() adds
        // 20 and AddVetical(-1) subtracts 20.
        _curVetical += fuhao * _vetical;
    }

    /// <summary>
    /// 改变纵坐标位置
    /// </summary>
    public virtual void AddVeticalDescript()
    {
        // Always moves by 20, whatever _vetical holds.
        _curVetical += 20;
    }

    /// <summary>
    /// 序列化成字符串
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return string.Empty;
    }

    public virtual void Parse(string str)
    {

    }

    /// <summary>
    /// 初始化GUI
    /// </summary>
    public virtual void InitGUI()
    {
        // Runs only once per object. It is also skipped when no SingleGameGUIController exists;
        // _createGUI then stays false, so a later call tries again.
        if (_createGUI == true)
        {
            return;
        }
        if (SingleGameGUIController.Instance == null)
        {
            return;
        }
        // Resets the layout cursor to the origin for this build.
        _curHorizon = 0;
        _curVetical = 0;


        // Reuses an existing StateGUIItem and clones one from the controller's prefab only when
        // none exists. State must be set first, or this line throws.
        if (State.StateGUIItem == null)
        {
            State.StateGUIItem = GameObject.Instantiate(SingleGameGUIController.Instance.StateGUIController.StateGUIItemPref.gameObject).GetComponent<StateGUIItem>();
        }

        State.StateGUIItem.Init(State, CanDrage);
        // With no Parent, the item goes under the shared StatesRoot at the controller's
        // GuiScaleValue, and Parent becomes that root. A Parent supplied by the caller gets unit
        // scale instead.
        if (Parent == null)
        {
            Parent = SingleGameGUIController.Instance.StateGUIController.StatesRoot.transform;
            State.StateGUIItem.transform.parent = Parent;
            State.StateGUIItem.transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);
        }
        else
        {
            State.StateGUIItem.transform.parent = Parent;
            State.StateGUIItem.transform.localScale = Vector3.one;
        }
        // Uses the state's stored x and y, with z fixed at 0.
        State.StateGUIItem.transform.localPosition = new Vector3(State.Position.x, State.Position.y, 0);

        //画状态间连线
        foreach (StateBase st in State.ToStates)
        {
            SingleGameGUIController.Instance.StateGUIController.DrawTransition(State, st);
        }

        // Set last, so if anything above throws, the flag stays false and the next call rebuilds
        // while reusing the item already created.
        _createGUI = true;
    }
}
