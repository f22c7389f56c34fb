using UnityEngine;
#if UNITY_EDITOR
#endif

public class FSState<entity_type> where entity_type : MonoBehaviour
{
    protected string text = null;
    GUIStyle style;

    public entity_type Target;

    public virtual void OnAwake()
    {
    }

    /// <summary>
    /// 进入入口状态
    /// 用户初始化可以编写内容
    /// </summary>
    public virtual void OnStart()
    {
        Debug.Log("初始化操作入口状态调用");
    }

    /// <summary>
    /// 状态进入
    /// </summary>
    /// <param name="entityType"></param>
    public virtual void Enter(entity_type entityType)
    {
        Target = entityType;
    }

    /// <summary>
    /// 状态执行
    /// </summary>
    /// <param name="entityType"></param>
    public virtual void Execute(entity_type entityType)
    {
        Target = entityType;
    }

    /// <summary>
    /// 状态退出
    /// </summary>
    /// <param name="entityType"></param>
    public virtual void Exit(entity_type entityType)
    {
        Target = entityType;
    }

    /// <summary>
    /// 对象激活状态
    /// </summary>
    public virtual void OnEnable()
    {
        Debug.Log("对象激活状态");
    }

    /// <summary>
    /// 对象禁用状态
    /// </summary>
    public virtual void OnDisable()
    {
        Debug.Log("对象禁用状态");
    }

    /// <summary>
    /// 对象销毁状态
    /// </summary>
    public virtual void OnDestroy()
    {
        Debug.Log("对象销毁状态");
    }


    /// <summary>
    /// Triggers the enter.
    /// </summary>
    /// <param name="hit">Hit.</param>
    public virtual void OnTriggerEnter(Collider hit)
    {
        Debug.Log("碰到对象的名字:" + hit.name);
    }

    /// <summary>
    /// Triggers the exit.
    /// </summary>
    /// <param name="hit">Hit.</param>
    public virtual void OnTriggerExit(Collider hit)
    {
        Debug.Log("离开对象的名字:" + hit.name);
    }
}
