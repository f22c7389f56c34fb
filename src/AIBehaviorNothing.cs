/*
 * A behavior that passes Init, Trigger and OnGUI straight through to the base, so it takes no
 * action of its own while active. Its parameter class builds an editor panel that has no controls.
 */
using UnityEngine;

/// <summary>
/// AI行为:什么也没有
/// </summary>
public class AIBehaviorNothing : AIBehaviorBase
{
    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
    }

    /// <summary>
    /// 是否触发
    /// </summary>
    /// <param name="endCallback">回调</param>
    public override bool Trigger(Callback endCallback = null)
    {
        return base.Trigger(endCallback);
    }

    /// <summary>
    /// OnGUI
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
    }
}
/// <summary>
/// AI行为参数：什么也没有
/// </summary>
public class AIBehaviorParamNothing : AIBehaviorParamBase
{
    /// <summary>
    /// 初始化GUI
    /// </summary>
    public override void InitGUI()
    {
        // 防止重复创建
        if (_createGUI)
        {
            return;
        }
        base.InitGUI();
        // Advances _curVetical once before the background height is set, as the other empty panels
        // do.
        AddVetical(-1);

        State.StateGUIItem.SetBackgroundHeight();
    }
}
