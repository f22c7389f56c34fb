/*
 * Base panel for one level mode. HudSingle calls Init to set _manager before the panel is shown.
 * Update then shows the level's remaining time while the fight runs. Subclasses override
 * OnLevelWaveTrigger for per-wave display.
 */
using UnityEngine;
using Broadcast;

public class LevelModeUIPanel : MonoBehaviour
{
    public UILabel LimitTimeLbl;
    protected HudSingle _manager;

    public LevelModeType LevelModeType;
    public bool MoreJingQue; //弹出两个经雀

    public virtual void Init(HudSingle manager)
    {
        _manager = manager;
    }

    public virtual void Update()
    {
        if (_manager.LevelMode.Manager.FightMode != null && _manager.LevelMode.Manager.FightMode.FightRunningType == FightRunningType.Running)
        {
            float tempTiming = 0;
            // Remaining time is the level limit minus elapsed time, e.g. 180 − 45.7 = 134.3, shown
            // as 134 seconds. Overrun is clamped to 0.
            tempTiming = _manager.FightModeSingle.LevelManager.LevelData.LimitTime - _manager.LevelMode.Timing;
            if (tempTiming < 0)
            {
                tempTiming = 0;
            }

            LimitTimeLbl.text = Util.ToTimeMinutes((int)tempTiming);
        }
    }
    /// <summary>
    /// Empty by default. HudSingle calls it only on the defence-mode panel.
    /// </summary>
    public virtual void OnLevelWaveTrigger(int index)
    {
    }

}
