/*
 * A hit behavior that adds nothing to the base lifecycle except caching its parameter when Trigger
 * succeeds; Update only runs the base and the Using check. Its parameter holds a single PatrolTime
 * value, which ToString and Parse carry as one field. InitGUI creates no control for PatrolTime,
 * so it cannot be edited in that panel.
 */
using UnityEngine;
using System;

/// <summary>
/// AI行为:受击行为
/// </summary>
public class AIBehaviorHit : AIBehaviorBase
{
    private AIBehaviorParamHit _paramP;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            // The parameter is cast only here and not in Init, so _paramP stays null until the
            // first successful trigger.
            _paramP = _stateParam as AIBehaviorParamHit;
            return true;
        }
        return false;
    }

    public override void Update()
    {
        base.Update();
        if (!Using)
        {
            return;
        }
    }

    public override void End(bool forceNotJudge = false)
    {
        base.End(forceNotJudge);
    }
}
/// <summary>
/// AI行为参数：受击
/// </summary>
public class AIBehaviorParamHit : AIBehaviorParamBase
{
    /// <summary>
    /// 巡逻时间
    /// </summary>
    public Single PatrolTime = -1.0f;
    /// <summary>
    /// 绘制GUI
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
    }

    /// <summary>
    /// 转换成字符串，内部调用
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}", PatrolTime);
    }

    /// <summary>
    /// 解析数据，内部调用
    /// </summary>
    public override void Parse(string str)
    {
        string[] dataAry = str.Split(';');
        int index = 0;
        // An empty or non-numeric first field makes float.Parse throw; any fields after the first
        // are ignored.
        PatrolTime = float.Parse(dataAry[index], System.Globalization.CultureInfo.InvariantCulture);
        index++;
    }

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
        AddVetical(-1);

        State.StateGUIItem.SetBackgroundHeight();
    }
}
