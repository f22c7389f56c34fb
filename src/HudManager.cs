/*
 * Opens and closes UI huds and tracks their state through a lazily created singleton. OpenHud asks
 * _openHud to pass the unlock, blacklist and conflict checks and to find the hud in AllHuds or
 * instantiate its prefab. Nest huds are then handed off by broadcast, and other huds replace
 * whatever is shown at their level. Closing marks the hud as closing and finishes in
 * NotifyCloseHud, which clears the bookkeeping and broadcasts CLOSE_HUD. Huds report their stages
 * back through OnHudInit1, NotifyOpenHud and OpenHudRequestFailed, and the maps these calls fill
 * gate later opens and closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudManager
{
    /// <summary>
    /// _allShowHuds holds at most one shown hud per level type. _openingHuds and _closingHuds are
    /// keyed by hud type and hold huds from the start of an open or close until NotifyOpenHud or
    /// NotifyCloseHud removes them.
    /// </summary>
    private static HudManager _instance;
    //总面板
    private Dictionary<HudLevelType, HudBase> _allShowHuds = new Dictionary<HudLevelType, HudBase>();

    //正在打开中的面板
    private Dictionary<HudType, HudBase> _openingHuds = new Dictionary<HudType, HudBase>();
    //正在关闭中的面板
    private Dictionary<HudType, HudBase> _closingHuds = new Dictionary<HudType, HudBase>();

    //过场不进行移除的Hud
    System.Collections.Generic.List<HudBase> _dontHuds=new List<HudBase>();

    public Dictionary<HudLevelType, HudBase> AllShowHuds
    {
        get { return _allShowHuds; }
           set { _allShowHuds = value; }
    }
    public Dictionary<HudType, HudBase> OpeningHuds
    {
        get { return _openingHuds; }
    }
    public Dictionary<HudType, HudBase> ClosingHuds
    {
        get { return _closingHuds; }
    }

    /// <summary>
    /// Created on first access, and every caller shares the same instance after that.
    /// </summary>
    public static HudManager Instance
    {
        get 
        {
            if (_instance == null)
                _instance = new HudManager();
            return _instance;
        }
    }

    /// <summary>
    /// 打开面板，如果是打开的是nest面板，并且成功打开则不直接显示，需要在nest面板上进行显示
    /// </summary>
    /// <param name="hudType"></param>
    /// <param name="force"></param>
    public HudBase OpenHud(HudType hudType, bool force = false, Callback callback = null, bool lockTip = true)
    {
        // A null from _openHud means the open was refused or no prefab was found, so nothing below
        // runs and the callback is dropped.
        HudBase hud = _openHud(hudType, force, lockTip);

        if (hud != null)
        {
            // A nest hud is not shown here. After Init1, START_OPEN_NEST_PANEL is broadcast with
            // the hud and callback only when ReqWebs is empty, and with pending requests no
            // broadcast is sent from here.
            if (hud.HudLevelType == HudLevelType.Nest)
            {
                hud.Init1();

                if (hud.ReqWebs.Count <= 0)
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast<HudBase, Callback>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), hud, callback);
                }        
            }
            else
            {
                // Only one hud per level type is shown. A different hud at the same level is
                // closed first, but the close is non-forced, so it is skipped while that hud is
                // still in _openingHuds.
                if (_allShowHuds.ContainsKey(hud.HudLevelType) && _allShowHuds[hud.HudLevelType].HudType != hudType)
                {
                    HudBase retHud = _closeHud(_allShowHuds[hud.HudLevelType].HudType);
                }

                // On this non-nest path the callback is never used, and the hud is registered in
                // AllHuds only after OpenPanel.
                hud.HideHud();
                hud.Init1();
                hud.OpenPanel();
                AllHuds.Instance.AddShowHud(hud);
            }  
        }

        return hud;
    }

    /// <summary>
    /// Returns the hud to open, or null when refused. With force, all the checks below are skipped.
    /// </summary>
    private HudBase _openHud(HudType hudType, bool force = false, bool lockTip = true)
    {
        // This blocks a second open of the same hud type. The later loops block any hud at the
        // same level type.
        if (_openingHuds.ContainsKey(hudType) && !force)
            return null;

        // =================================================判断功能是否开启
        if (!force)
        {
            // The hud is refused if any system that maps to this hud type is locked and is not
            // allowed to open while locked. The tip is played only when lockTip is set.
            foreach (var value in Common.SystemToHudsDict)
            {
                if (value.Value == hudType && !SystemUtil.IsUnlockSystem(value.Key) && !Common.CanOpenHudWhenLock(value.Key))
                {
                    if (lockTip)
                    {
                        HudTips.Instance.PlayTip(SystemUtil.GetLockTip(value.Key));
                    }
                    return null;
                }
            }
            //黑名单玩家不能打开积分赛和3v3准备
            if (hudType == HudType.HudIntegralMatch)
            {
                // HudIntegralMatch is checked against the ThreeVsThree list and Hud3vs3Ready
                // against the OneVsOne list. These tips play even when lockTip is false.
                if (ProxyUser.Instance.IsBlackUser(BlackListType.ThreeVsThree))
                {
                    HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.ThreeVsThree]);
                    return null;
                }
            }
            else if (hudType == HudType.Hud3vs3Ready)
            {
                if (ProxyUser.Instance.IsBlackUser(BlackListType.OneVsOne))
                {
                    HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.OneVsOne]);
                    return null;
                }
            }
        }
        // ==================================================
        HudBase obj = null;
        //1.从当前活动的Hud Dic找对应的Hud
        obj = AllHuds.Instance.FindHud(hudType);

        //2.如果1对应的Hud为空,加载对应的Hud,然后实例化
        if (obj == null)
        {
            // For HudType.HudMatch the path is ResourceType.Hud's text followed by "/HudMatch". A
            // missing prefab returns null before anything is instantiated.
            GameObject prefab = GameRunningData.Instance.Load(ResourceType.Hud + "/" + hudType, 0) as GameObject;
            if (prefab == null)
            {
                return obj;
            }
            GameObject newObj = Object.Instantiate(prefab.gameObject) as GameObject;
            obj = newObj.GetComponent<HudBase>();
            // The instance is named after its hud type.
            obj.name = hudType.ToString();
        }

        //打开检查,是否可以打开Hud(打开的同时是否存在打开或者是关闭)
        if (!force)
        {
            // If another hud at the same level type is opening or closing, the open is refused and
            // the found or new hud is given to AllHuds.AddHideHud instead of being shown.
            foreach (var key in _openingHuds)
            {
                if (key.Value.HudLevelType == obj.HudLevelType)
                {
                    if (obj != null)
                    {
                        AllHuds.Instance.AddHideHud(obj);
                    }
                    return null;
                }
            }
            foreach (var key in _closingHuds)
            {
                if (key.Value.HudLevelType == obj.HudLevelType)
                {
                    if (obj != null)
                    {
                        AllHuds.Instance.AddHideHud(obj);
                    }
                    return null;
                }
            }
        }

        return obj;
    }


    /// <summary>
    /// 关闭面板，如果Nest面板成功关闭，则子面板也关闭，
    /// </summary>
    /// <param name="hudType"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public HudBase CloseHud(HudType hudType, bool force = false, Callback callback = null)
    {
        HudBase hud = _closeHud(hudType, force, callback);

        return hud;
    }

    /// <summary>
    /// Public but normally reached through CloseHud. It returns the hud once closing has started,
    /// not once it has finished.
    /// </summary>
    public HudBase _closeHud(HudType hudType, bool force = false, Callback callback = null)
    {
        // A hud that is still opening can only be closed with force. Otherwise null is returned.
        if (_openingHuds.ContainsKey(hudType) && !force)
            return null;

        // The lookup goes through AllHuds, not _allShowHuds, so a hud that has not finished
        // opening can still be found.
        HudBase hud = AllHuds.Instance.FindHud(hudType);
        if (hud != null)
        {
            // Marking the hud as closing before starting makes _openHud refuse other huds at this
            // level until NotifyCloseHud runs.
            AddClosingHud(hud);

            if (hud.HudLevelType == HudLevelType.Nest)
            {
                // A nest hud's close is handed off by broadcast along with the callback, so
                // NotifyCloseHud is not called from here.
                Broadcast.BroadcastMsg.Instance.Broadcast<HudBase, Callback>(MSG_HUD.START_CLOSE_NEST_PANEL.ToString(), hud, callback);
            }
            else
            {
                // When ClosePanel completes, the callback runs once and is then nulled, and
                // NotifyCloseHud clears the maps and broadcasts CLOSE_HUD.
                hud.ClosePanel(() =>
                    {
                        if (callback != null)
                        {
                            callback();
                            callback = null;
                        }
                        Instance.NotifyCloseHud(hud);
                    });

            }

            return hud;
        }

        return null;
    }


    /// <summary>
    /// 关闭所有的Hud
    /// </summary>
    public void CloseAllHud()
    {
        // The types are copied first because a close that completes at once removes entries from
        // _allShowHuds, and changing a Dictionary during its foreach throws.
        List<HudType> types = new List<HudType>();
        foreach (var keyValuePairs in _allShowHuds)
        {
            types.Add(keyValuePairs.Value.HudType);
        }
        for (int i = 0; i < types.Count; i++)
        {
            // These closes are non-forced, so a hud still in _openingHuds stays open.
            Instance.CloseHud(types[i]);
        }
    }

    /// <summary>
    /// Only shown huds whose AddedListener is set are released. Huds that are only opening or
    /// closing are not covered.
    /// </summary>
    public void ReleaseAllListeners() {
        foreach (var v in _allShowHuds) {
            if (v.Value!=null && v.Value.AddedListener) {
                v.Value.ReleaseListener();
            }
        }
        
    }

    /// <summary>
    /// Only shown huds are searched, so a hud that is still opening gives null.
    /// </summary>
    public HudBase GetHud(HudType hudType)
    {
        foreach (HudBase hudBase in _allShowHuds.Values)
        {
            if (hudBase.HudType == hudType)
            {
                return hudBase;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the shown hud at that level, or null when none is recorded.
    /// </summary>
    public HudBase GetHudByLevelType(HudLevelType hudLvelType)
    {
        foreach (KeyValuePair<HudLevelType, HudBase> keyVal in _allShowHuds)
        {
            if (keyVal.Key == hudLvelType)
            {
                return keyVal.Value;
            }
        }
        return null;
    }


    /// <summary>
    /// End runs on shown huds only. Opening and closing huds are dropped from the maps without End.
    /// </summary>
    public void ClearAllHud()
    {
        foreach (KeyValuePair<HudLevelType, HudBase> keyValuePair in _allShowHuds)
        {
            keyValuePair.Value.End();
        }
        _allShowHuds.Clear();
        if (AllHuds.Instance != null)
        {
            AllHuds.Instance.Clear();    
        }
        _openingHuds.Clear();
        _closingHuds.Clear();
    }

    // ======================================================================
    /// <summary>
    /// Hud正式打开之后通知HudManager
    /// </summary>
    /// <param name="hud"></param>
    public void NotifyOpenHud(HudBase hud)
    {
        // The new hud replaces any earlier hud at its level without closing it, and its type
        // leaves both pending maps.
        if (!_allShowHuds.ContainsKey(hud.HudLevelType))
        {
            _allShowHuds.Add(hud.HudLevelType, hud);
        }
        else
        {
            _allShowHuds[hud.HudLevelType] = hud;
        }
        if (_openingHuds.ContainsKey(hud.HudType))
        {
            _openingHuds.Remove(hud.HudType);
        }
        if (_closingHuds.ContainsKey(hud.HudType))
        {
            _closingHuds.Remove(hud.HudType);
        }
    }

    /// <summary>
    /// End runs first. A hud whose HudCloseType is Hide goes back to AllHuds as hidden, and any
    /// other is destroyed. The bookkeeping maps are not changed here.
    /// </summary>
    public void OnHudRewind(HudBase hud)
    {
        hud.End();
        if (hud.HudCloseType == HudCloseType.Hide)
        {
            AllHuds.Instance.AddHideHud(hud);
        }
        else
        {
            Object.Destroy(hud.gameObject);
        }
    }

    /// <summary>
    /// Hud关闭之后通知HudManager
    /// </summary>
    /// <param name="hud"></param>
    public void NotifyCloseHud(HudBase hud)
    {
        // The level entry is removed only if it still points to this hud, so closing an older hud
        // does not drop a newer one shown at the same level.
        if (_allShowHuds.ContainsKey(hud.HudLevelType) && _allShowHuds[hud.HudLevelType] == hud)
        {
            _allShowHuds.Remove(hud.HudLevelType);
        }
        if (_openingHuds.ContainsKey(hud.HudType))
        {
            _openingHuds.Remove(hud.HudType);
        }
        if (_closingHuds.ContainsKey(hud.HudType))
        {
            _closingHuds.Remove(hud.HudType);
        }

        // Listeners receive only the hud type. HudMatchInfo compares it with its own type.
        Broadcast.BroadcastMsg.Instance.Broadcast<HudType>(MSG_HUD.CLOSE_HUD.ToString(), hud.HudType);
    }

    /// <summary>
    /// Hud初始化第一阶段之后通知HudManager
    /// </summary>
    /// <param name="hud"></param>
    public void OnHudInit1(HudBase hud)
    {
        // Registering the hud as opening makes other opens at its level fail until NotifyOpenHud
        // or OpenHudRequestFailed clears it.
        AllHuds.Instance.AddShowHud(hud);
        AddOpeningHud(hud);
    }

    public void AddOpeningHud(HudBase hud)
    {
        // The indexer overwrites any entry for the same type instead of throwing on a duplicate.
        _openingHuds[hud.HudType] = hud;
    }

    public void AddClosingHud(HudBase hud)
    {
        _closingHuds[hud.HudType] = hud;
    }

    /// <summary>
    /// Only the opening entry is cleared. The hud stays registered in AllHuds.
    /// </summary>
    public void OpenHudRequestFailed(HudType hudType)
    {
        if (_openingHuds.ContainsKey(hudType))
        {
            _openingHuds.Remove(hudType);
        }
    }

    /// <summary>
    /// 关闭当前中间的大面板
    /// </summary>
    /// <returns></returns>
    public bool CloseNestHud()
    {
        // A nest hud that is opening takes priority over the shown one, and HudType.None means
        // neither was found. The close is forced, so an opening nest hud is closed too.
        HudType hudType = HudType.None;
        foreach (var kvp in Instance.OpeningHuds)
        {
            if (kvp.Value.HudLevelType == HudLevelType.Nest)
            {
                hudType = kvp.Key;
                break;
            }
        }
        if (hudType == HudType.None)
        {
            if (Instance.AllShowHuds.ContainsKey(HudLevelType.Nest))
            {
                hudType = Instance.AllShowHuds[HudLevelType.Nest].HudType;
            }
        }

        if (hudType != HudType.None)
        {
            if (Instance.CloseHud(hudType, true) != null)
            {

                // After HudXiaKe or HudFashionShop starts closing, a shown HudBuyFashion is closed
                // as well. Returns true once a close started, and false when there is no nest hud
                // or AllHuds does not have it.
                if (hudType == HudType.HudXiaKe && Instance.GetHud(HudType.HudBuyFashion) != null)
                {
                    Instance.CloseHud(HudType.HudBuyFashion);
                }

                if (hudType == HudType.HudFashionShop && Instance.GetHud(HudType.HudBuyFashion) != null)
                {
                    Instance.CloseHud(HudType.HudBuyFashion);
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The list is rebuilt on each call from the DontDestroy huds in all three maps without
    /// duplicates. Each one is passed to ReturnPreLoadHuds only when DontDestroyOnLoadScript
    /// exists.
    /// </summary>
    public void DontDestroyHuds()
    {
        _dontHuds.Clear();
        foreach (var kvp in _allShowHuds)
        {
            if (kvp.Value != null && kvp.Value.DontDestroy && !_dontHuds.Contains(kvp.Value))
            {
                _dontHuds.Add(kvp.Value);
            }
        }
        foreach (var kvp in _openingHuds)
        {
            if (kvp.Value != null && kvp.Value.DontDestroy && !_dontHuds.Contains(kvp.Value))
            {
                _dontHuds.Add(kvp.Value);
            }
        }
        foreach (var kvp in _closingHuds)
        {
            if (kvp.Value != null && kvp.Value.DontDestroy && !_dontHuds.Contains(kvp.Value))
            {
                _dontHuds.Add(kvp.Value);
            }
        }
        for (int i = 0; i < _dontHuds.Count; i++)
        {
            if (DontDestroyOnLoadScript.Instance != null && _dontHuds[i].DontDestroy)
            {
                DontDestroyOnLoadScript.Instance.ReturnPreLoadHuds(_dontHuds[i]);
            }    
        }
    }
}
