/*
 * Decides when a guide sequence should start by listening for broadcast messages and, once per
 * reset, scanning the system table. GuideManager creates it, calls AddListener and Init, and calls
 * Update each frame. Update checks the Level scene once for a system that is already unlocked but
 * whose guide is not yet passed, and handles it as if the unlock message had just arrived. The
 * message handlers look up systems tied to the matching listener kind and hand the first eligible
 * GuideId to GuideManager.TriggerGuide.
 */
using System.Collections.Generic;
using Broadcast;

//引导监听，监听游戏过程中的监听逻辑
//解锁某系统，过场景
public class GuideListener
{
    /// <summary>
    /// Keeps the scene scan to at most one run until Reset clears it.
    /// </summary>
    private bool _updateOnce;

    public void Init()
    {
        Reset();
    }

    public void Reset()
    {
        _updateOnce = false;
    }

    public void Update()
    {
        if (!_updateOnce && GameRunningData.Instance.GetLoadedLevelName() == SceneName.Level.ToString())
        {
            foreach (SystemData systemData in DataManager.SystemData.Objects)
            {
                if (systemData.GuideListenerMsg == GuideListenerMsg.UnlockSystem)
                {
                    bool unlock = SystemUtil.IsUnlockSystem(systemData.SystemType);
                    // A GuideId of 0 is treated as no guide, so that system is skipped.
                    if (unlock && systemData.GuideId != 0)
                    {
                        bool passGuide = GuideUtil.IsPassGuide(systemData.GuideId);
                        if (!passGuide)
                        {
                            OnUnlockSystem(systemData.SystemType);
                            // Only the first unlocked system with an unpassed guide is handled per
                            // scan.
                            break;
                        }
                    }
                }
            }
            // Set after the loop whether or not a system was found, so the scan is not repeated
            // every frame while in Level.
            _updateOnce = true;
        }
    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener<SystemType>(GuideListenerMsg.UnlockSystem.ToString(), OnUnlockSystem);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), OnOnlyShowMain);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CLICK_MAO_XIAN.ToString(), OnClickMaoXian);
    }

    /// <summary>
    /// Uses the same message names and handlers as AddListener, so that the removals match the
    /// subscriptions.
    /// </summary>
    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<SystemType>(GuideListenerMsg.UnlockSystem.ToString(), OnUnlockSystem);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), OnOnlyShowMain);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLICK_MAO_XIAN.ToString(), OnClickMaoXian);
    }

    private void OnUnlockSystem(SystemType systemType)
    {
        SystemData systemData = DataManager.GetSystemData(systemType);
        // Triggering also requires the system's NewCondition to pass GuideCondition; the
        // LoveSystem step below runs whether or not a guide starts.
        if (systemData.GuideListenerMsg == GuideListenerMsg.UnlockSystem
            && systemData.GuideId != 0
            && GuideCondition.PassGuideCondition(systemData.NewCondition))
        {
            // Whether the guide was already passed is left to TriggerGuide, which skips passed
            // guides unless their first step is flagged ForceTrigger.
            GuideManager.Instance.TriggerGuide(systemData.GuideId);
        }
        if (systemType == SystemType.LoveSystem)
        {
            ProxyUser.Instance.HandleLoverActiveFlag();
        }
    }

    private void OnClickMaoXian()
    {
        foreach (SystemData systemData in DataManager.SystemData.Objects)
        {
            if (systemData.GuideListenerMsg == GuideListenerMsg.ClickMaoXianBtn)
            {
                // Passed guides are skipped before the condition checks, so the loop moves on to
                // the next system of the same listener kind.
                bool passGuide = GuideUtil.IsPassGuide(systemData.GuideId);
                if (passGuide)
                {
                    continue;
                }
                if (systemData.GuideId != 0 && GuideCondition.PassGuideCondition(systemData.NewCondition))
                {
                    List<GuideData> guideData = DataManager.GetGuideDatasByGuideId(systemData.GuideId);
                    if (guideData != null && guideData.Count > 0)
                    {
                        //先完成强制引导，才触发该引导
                        if (guideData[0].MustFinishGuideId == 0 || (guideData[0].MustFinishGuideId != 0 && GuideUtil.IsPassGuide(guideData[0].MustFinishGuideId)))
                        {
                            // A guide whose first step names a MustFinishGuideId waits until that
                            // guide is passed; the first system that qualifies triggers its guide
                            // and ends the scan.
                            GuideManager.Instance.TriggerGuide(systemData.GuideId);
                            return;
                        }
                    }
                }
            }
        }
    }

    private void OnOnlyShowMain()
    {
        foreach (SystemData systemData in DataManager.SystemData.Objects)
        {
            if (systemData.GuideListenerMsg == GuideListenerMsg.OnlyShowMain)
            {
                bool passGuide = GuideUtil.IsPassGuide(systemData.GuideId);
                if (passGuide)
                {
                    continue;
                }
                if (systemData.GuideId != 0 && GuideCondition.PassGuideCondition(systemData.NewCondition))
                {
                    // An UnlockLevel of 0 lets the guide start at once; otherwise the highest
                    // adventure level must reach it, so UnlockLevel 5 needs a max level of 5 or
                    // more.
                    if (systemData.UnlockLevel == 0 || ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, false) >= systemData.UnlockLevel)
                    {
                        List<GuideData> guideData = DataManager.GetGuideDatasByGuideId(systemData.GuideId);
                        if (guideData != null && guideData.Count > 0)
                        {
                            //先完成强制引导，才触发该引导
                            if (guideData[0].MustFinishGuideId == 0 || (guideData[0].MustFinishGuideId != 0 && GuideUtil.IsPassGuide(guideData[0].MustFinishGuideId)))
                            {
                                GuideManager.Instance.TriggerGuide(systemData.GuideId);
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

}
