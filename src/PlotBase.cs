using System.Collections.Generic;

/// <summary>
/// 剧情类型
/// </summary>
#if false // kept out of the build: Define.cs holds the built copy
public enum PlotType
{
    PlotNone = -1,
    PlotDialog = 0,             //对话
    PlotEvent = 1,              //事件
    ClientPlotCommand = 2,      //客户端剧情指令表
    TimeLinePlot = 3,           //时间轴剧情
    PlotCommand = 4, // 剧情指令表
    TimePlot = 5, // 时光节点 （6，7）
}
#endif

public class PlotBase
{
    /// <summary>
    /// 剧情数据
    /// </summary>
    protected List<PlotDataBase> _plotDatas;
    /// <summary>
    /// 剧情类型
    /// </summary>
    protected PlotType _plotType;
    /// <summary>
    /// 剧情数据
    /// </summary>
    public List<PlotDataBase> PlotDatas { get { return _plotDatas; } }
    /// <summary>
    /// 剧情类型
    /// </summary>
    public PlotType PlotType { get { return _plotType; } }
    /// <summary>
    /// 是否正在使用
    /// </summary>
	public bool Using;
    /// <summary>
    /// 该剧情执行完之后
    /// </summary>
    public Callback EndCallback;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="param">参数.</param>
    public virtual void Init(string param = "")
    {
        _param = param;
        Using = false;
    }

    protected string _param;
    /// <summary>
    /// 触发事件
    /// </summary>
    public virtual bool Trigger(int plotId, Callback endCallback)
	{
		_plotDatas = DataManager.GetPlotData(plotId, _plotType);
		PlotManager.Instance.CurPlotType = _plotType;
		if (_plotDatas == null || _plotDatas.Count == 0)
		{
			return false;
		}
		
		return Trigger(_plotDatas, endCallback);
	}
    /// <summary>
    /// 触发事件
    /// </summary>
    /// <param name="plotDatas">剧情数据</param>
    /// <param name="endCallback">剧情执行完之后回调</param>
    public virtual bool Trigger(List<PlotDataBase> plotDatas, Callback endCallback)
    {
		EndCallback = endCallback;
		if (_plotDatas == null || _plotDatas.Count == 0)
        {
			return false;
		}
        Using = true;

        return true;
    }

    public virtual void Update()
    {
    }

    // 剧情结束
    public virtual void End()
    {
        if (!Using) return;
        Using = false;


        //剧情结束后，恢复战斗状态
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.Running, false);
        }

        PlotManager.Instance.OnEndPlot(_plotDatas[0].PlotId);

    }
}
