using UnityEngine;
/// <summary>
/// A state machine with a current state, a previous state and an optional global state. Each update
/// the global state executes before the current one.
/// </summary>
public class FSStateMachine<entity_type> where entity_type : MonoBehaviour
{
    private entity_type m_pOwner; //定义一个状态拥有者
    private FSState<entity_type> m_pCurrentState; //定义一个当前状态
    private FSState<entity_type> m_pPreviousState; //定义一个前一个状态
    private FSState<entity_type> m_pGlobalState; //定义一个全局状态

    /// <summary>
    /// Initializes a new instance of the <see cref="FSStateMachine`1"/> class.
    /// </summary>
    /// <param name="owner">Owner.</param>
    public FSStateMachine(entity_type owner)
    {
        m_pOwner = owner;
        m_pCurrentState = null;
        m_pPreviousState = null;
        m_pGlobalState = null;
    }

    public void GlobalStateEnter()
    {
        // Throws if SetGlobalStateState has not been called yet.
        m_pGlobalState.Enter(m_pOwner);
    }

    /// <summary>
    /// 设置全局状态
    /// </summary>
    /// <param name="GlobalState">Global state.</param>
    public void SetGlobalStateState(FSState<entity_type> GlobalState)
    {
        m_pGlobalState = GlobalState;
        // The target is assigned before Enter, so Enter can already read Target.
        m_pGlobalState.Target = m_pOwner;
        m_pGlobalState.Enter(m_pOwner);
    }

    /// <summary>
    /// Sets the current state.
    /// </summary>
    /// <param name="CurrentState">Current state.</param>
    public void SetCurrentState(FSState<entity_type> CurrentState)
    {
        m_pCurrentState = CurrentState;
        m_pCurrentState.Target = m_pOwner;
        m_pCurrentState.Enter(m_pOwner);
    }
    //每帧调用版本
    /// <summary>
    /// 切换状态过程
    /// 每帧需要调用
    /// </summary>
    public void SMUpdate()
    {
        //如果全局状态存在，那么执行全局状态
        if (m_pGlobalState != null)
        {
            // The global state runs first on every frame, before the current state.
            m_pGlobalState.Execute(m_pOwner);
        }
        //如果前状态如果存在，那么执行当前状态
        if (m_pCurrentState != null)
        {
            m_pCurrentState.Execute(m_pOwner);

        }
    }

    //切换状态
    /// <summary>
    /// Changes the state.
    /// </summary>
    /// <param name="pNewState">P new state.</param>
    public void ChangeState(FSState<entity_type> pNewState)
    {
        //断言判断是否为空
        if (pNewState == null)
        {
            // A null state is only logged. The calls below then throw on a null state.
            Debug.LogError("这个状态不存在为空");
        }
        //执行当前状态的退出
        m_pCurrentState.Exit(m_pOwner);
        //将当前的状态 给前一个状态
        m_pPreviousState = m_pCurrentState;
        //将新的状态 赋值给当前状态
        m_pCurrentState = pNewState;
        m_pCurrentState.Target = m_pOwner;
        //进入该状态
        m_pCurrentState.Enter(m_pOwner);
    }

    //切换到上一个状态
    /// <summary>
    /// Reverts to previous state.
    /// </summary>
    public void RevertToPreviousState()
    {
        // Swaps back and forth: after a revert, the previous state becomes the state that was just
        // left. Before any change it is null.
        ChangeState(m_pPreviousState);
    }

    //返回当前状态
    /// <summary>
    /// Gets the current state.
    /// </summary>
    /// <returns>The current state.</returns>
    public FSState<entity_type> CurrentState()
    {
        return m_pCurrentState;
    }

    //返回全局状态
    /// <summary>
    /// Gets the global state.
    /// </summary>
    /// <returns>The global state.</returns>
    public FSState<entity_type> GlobalState()
    {
        return m_pGlobalState;
    }

    //返回前状态
    /// <summary>
    /// Gets the previous state.
    /// </summary>
    /// <returns>The previous state.</returns>
    public FSState<entity_type> PreviousState()
    {
        return m_pPreviousState;
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    public void OnEnable()
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.OnEnable();
        }
        if (m_pGlobalState != null)
        {
            m_pGlobalState.OnEnable();
        }
    }
    /// <summary>
    /// Raises the start event.
    /// </summary>
    public void OnStart()
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.OnStart();
        }
        if (m_pGlobalState != null)
        {
            m_pGlobalState.OnStart();
        }
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    public void OnDisable()
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.OnDisable();
        }
        if (m_pGlobalState != null)
        {
            m_pGlobalState.OnDisable();
        }
    }
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    public void OnDestroy()
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.OnDestroy();
        }
        if (m_pGlobalState != null)
        {
            m_pGlobalState.OnDestroy();
        }
    }
    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="hit">Hit.</param>
    public void OnTriggerEnter(Collider hit)
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.OnTriggerEnter(hit);
        }
        if (m_pGlobalState != null)
        {
            m_pGlobalState.OnTriggerEnter(hit);
        }
    }
    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="hit">Hit.</param>
    public void OnTriggerExit(Collider hit)
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.OnTriggerExit(hit);
        }
        if (m_pGlobalState != null)
        {
            m_pGlobalState.OnTriggerExit(hit);
        }
    }
}
