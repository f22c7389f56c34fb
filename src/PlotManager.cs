/*
 * Singleton that starts and tracks plots. TriggerPlot maps a plot id to a type by numeric range,
 * creates the matching plot object, sets the fight running type, calls Init and then Trigger on
 * it, and broadcasts ON_TRIGGER_PLOT with the resulting type. Update forwards each frame to the
 * current plot. EndPlot ends it and closes the dialog HUD, while OnEndPlot clears the plotting
 * flag and broadcasts the end message.
 */
using UnityEngine;
using Broadcast;
using DG.Tweening;

public class PlotManager
{
    /// <summary>
    /// Created lazily on first access through Instance.
    /// </summary>
    static PlotManager _instance;

    bool _isPlotting;
    PlotBase _curPlot;
    public PlotType CurPlotType = PlotType.None;

    public PlotManager()
    {
    }

    public static PlotManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlotManager();
            }
            return _instance;
        }
    }

    public bool IsPlotting
    {
        get
        {
            return _isPlotting;
        }
    }

    public PlotBase CurPlot
    {
        get
        {
            return _curPlot;
        }
    }


    public void Update()
    {
        if (_curPlot != null)
        {
            _curPlot.Update();
        }
    }

    /// <summary>
    /// 触发剧情
    /// </summary>
    public PlotBase TriggerPlot(int plotId, Callback endCallback = null, string param = "")
    {
        // When plot skipping is configured, or the id is 0, it returns null and nothing is set or
        // broadcast.
        if (ConfigManager.Instance.JumpPlot)
        {
            return null;
        }
        if (plotId == 0)
        {
            return null;
        }
        // Set before the type checks, so it is true even when no plot object is created below.
        _isPlotting = true;

        PlotType plotType = GetPlotType(plotId);
        // Types without a branch below, such as PlotVideo, leave _curPlot null: the method returns
        // null and PlotType.None is broadcast.
        _curPlot = null;

        if (plotType == PlotType.PlotDialog)
        {
            _curPlot = new PlotDialog();
            // Dialog plots use CharPause; director and story plots use FightBtnPause. The mode is
            // changed only when a fight mode exists.
            if (FightManager.Instance.CurFightMode != null)
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause);
        }
        else if (plotType == PlotType.PlotDirector)
        {
            _curPlot = new PlotDirector();
            if (FightManager.Instance.CurFightMode != null)
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.FightBtnPause);
        }
        else if (plotType == PlotType.PlotStory)
        {
            _curPlot = new PlotStory();
            if (FightManager.Instance.CurFightMode != null)
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.FightBtnPause);
        }
     

        if (_curPlot != null)
        {
            // Init must come before Trigger, because subclasses set their plot type and reset
            // their state in Init.
            _curPlot.Init(param);
            // The return value of Trigger is not checked, so the object stays current even when
            // the base trigger refuses the id.
            _curPlot.Trigger(plotId, endCallback);
        }

        if (_curPlot != null)
        {
            BroadcastMsg.Instance.Broadcast<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), _curPlot.PlotType);
        }
        else
        {
            BroadcastMsg.Instance.Broadcast<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), PlotType.None);
        }
        return _curPlot;
    }

    /// <summary>
    /// 结束剧情
    /// </summary>
    public void OnEndPlot(int plotId)
    {
        // _curPlot is not cleared here; only the flag, the type and the broadcast change.
        _isPlotting = false;
        Instance.CurPlotType = PlotType.None;
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_END_PLOT.ToString(), plotId);
    }

    public void EndPlot()
    {
        if (_curPlot != null)
        {
            // The dialog HUD is closed whether or not a plot is current.
            _curPlot.End();
        }
        HudManager.Instance.CloseHud(HudType.HudPlotDialog, true);
    }

    /// <summary>
    /// 获取剧情类型
    /// </summary>
    public PlotType GetPlotType(int plotId)
    {
        // Examples: 12345 gives dialog, 150000 story, 250000 video and 300001 director; any id
        // outside these ranges, such as 5000 or 400000, also gives dialog.
        if (plotId >= 10000 && plotId <= 99999)
        {
            return PlotType.PlotDialog;
        }
        else if (plotId >= 100000 && plotId <= 199999)
        {
            return PlotType.PlotStory;
        }
        else if (plotId >= 200000 && plotId <= 299999)
        {
            return PlotType.PlotVideo;
        }
        else if (plotId >= 300000 && plotId <= 399999)
        {
            return PlotType.PlotDirector;
        }
        else
        {
            return PlotType.PlotDialog;
        }
    }

}
