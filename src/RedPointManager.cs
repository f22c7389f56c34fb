/*
 * Lazily created singleton that tracks RedPoint UI items and decides whether each type should
 * show. Each UPDATE_RED_POINT broadcast only raises a pending count; Update then refreshes all
 * registered items once the interval has passed. Pass maps a red point type, plus an id for
 * per-item types, to a RedPointMonitor check.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class RedPointManager
{
    private static RedPointManager _instance;
    private bool _init = false;

    /// <summary>
    /// Registered items; Add keeps out duplicates.
    /// </summary>
    private List<RedPoint> _allItems = new List<RedPoint>();
    /// <summary>
    /// Number of pending refresh requests; only compared with zero.
    /// </summary>
    public float _updateCount;
    /// <summary>
    /// Seconds from the first pending request to the batched refresh.
    /// </summary>
    public float _updateInterval = 0.3f;
    private float _updateTiming;

    /// <summary>
    /// The first access creates the instance and registers its listener through Init.
    /// </summary>
    public static RedPointManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RedPointManager();
                _instance.Init();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Guarded by _init, so repeated calls register only one listener; End clears the flag so Init
    /// can register again.
    /// </summary>
    public void Init()
    {
        if (_init == true)
        {
            return;
        }

        AddListener();

        _init = true;
    }

    public void End()
    {
        if (_init == false)
        {
            return;
        }

        ReleaseListener();

        _init = false;
    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_RED_POINT.ToString(), OnUpdateRedPoint);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_RED_POINT.ToString(), OnUpdateRedPoint);
    }

    public void Add(RedPoint item)
    {
        if (_allItems.Contains(item) == false)
        {
            _allItems.Add(item);
        }
    }

    /// <summary>
    /// Returns whether the item was registered.
    /// </summary>
    public bool Remove(RedPoint item)
    {
        if (_allItems.Contains(item) == true)
        {
            _allItems.Remove(item);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false for every type when there is no login record, and for any type not listed.
    /// Only the per-item types use id; the others ignore it.
    /// </summary>
    public bool Pass(RedPointType type, int id)
    {
        if (ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }

        if (type == RedPointType.主界面_侠客)
        {
            return RedPointMonitor.CardRedPoint();

        }
        else if (type == RedPointType.主界面_装备)
        {
            return RedPointMonitor.EquipRedPoint();

        }
        else if (type == RedPointType.主界面_武学)
        {
            return RedPointMonitor.WuGongRedPoint();

        }
        else if (type == RedPointType.主界面_情缘)
        {
            return RedPointMonitor.BeautyRedPoint();

        }
        else if (type == RedPointType.主界面_资源副本)
        {
            return RedPointMonitor.ResourceRedPoint();

        }
        else if (type == RedPointType.主界面_体力)
        {
            return RedPointMonitor.VIPTiLi();

        }
        else if (type == RedPointType.主界面_PVP)
        {
            return RedPointMonitor.PvpRedPoint();

        }
        else if (type == RedPointType.主界面_活动)
        {
            return RedPointMonitor.HuoDongRedPoint();

        }
        else if (type == RedPointType.主界面_排行榜)
        {
            return RedPointMonitor.PaiHangBangRedPoint();

        }
        else if (type == RedPointType.侠客_升星)
        {
            return RedPointMonitor.CardUpgradeStarRedPoint(id);

        }
        else if (type == RedPointType.装备_升级升阶)
        {
            return RedPointMonitor.EquipUpgradeLvAndStepRedPoint(id);

        }
        else if (type == RedPointType.装备_升级)
        {
            return RedPointMonitor.EquipUpgradeLevelRedPoint(id);

        }
        else if (type == RedPointType.装备_升阶)
        {
            return RedPointMonitor.EquipUpgradeStepRedPoint(id);
        }
        else if (type == RedPointType.武学_升级升阶)
        {

            return RedPointMonitor.WuGongUpgradeLvAndStepRedPoint(id);

        }
        else if (type == RedPointType.武学_升级)
        {
            return RedPointMonitor.WuGongUpgradeLevelRedPoint(id);

        }
        else if (type == RedPointType.武学_升阶)
        {
            return RedPointMonitor.WuGongUpgradeStepRedPoint(id);

        }
        else if (type == RedPointType.武学_可装备)
        {
            return RedPointMonitor.WuGongEquipRedPoint();

        }
        else if (type == RedPointType.情缘_爱人)
        {
            return RedPointMonitor.BeautyHappinessLoverRedPoint(id);
        }
        else if (type == RedPointType.情缘_每天免费体力)
        {
            return RedPointMonitor.BeautyTiLiTagRedPoint();

        }
        else if (type == RedPointType.情缘_饭点免费体力)
        {
            return RedPointMonitor.BeautyTiLiMealRedPoint(id);

        }
        else if (type == RedPointType.PVP_每日奖励)
        {
            return RedPointMonitor.PvpReceiveDailyAward();

        }
        else if (type == RedPointType.PVP_每周奖励)
        {
            return RedPointMonitor.PvpReceiveWeeklyAward();

        }
        else if (type == RedPointType.活动_每日每日任务)
        {
            // The four activity task types share DailyTask and differ only in the task enum
            // passed.
            return RedPointMonitor.DailyTask(DailyTaskType.MeiRiTask);
        }
        else if (type == RedPointType.活动_日常任务)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.RiChangTask);
        }
        else if (type == RedPointType.活动_新手任务)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.XinShouTask);
        }
        else if (type == RedPointType.活动_充值)
        {
            return RedPointMonitor.DailyTask(DailyTaskType.ChongZhiTask);
        }
        else if (type == RedPointType.活动_红包)
        {
            return RedPointMonitor.HongBao();
        }
        else if (type == RedPointType.主界面_分享)
        {
            return RedPointMonitor.ShareRedPoint();
        }

        return false;
    }

    public void OnUpdateRedPoint()
    {
        _updateCount ++;
    }

    /// <summary>
    /// The timer runs only while requests are pending. With a 0.3 interval, requests made within
    /// those 0.3 seconds merge into one refresh, after which both count and timer reset.
    /// </summary>
    public void Update()
    {
        if(_updateCount > 0)
        {
            _updateTiming += Time.deltaTime;
            if(_updateTiming >= _updateInterval)
            {
                UpdateRedPoint();

                _updateCount = 0;
                _updateTiming = 0;
            }
        }
    }

    public void UpdateRedPoint()
    {
        for (int i = 0; i < _allItems.Count; i ++)
        {
            // Null entries, including destroyed Unity objects, are skipped but stay in the list.
            if (_allItems[i] != null)
            {
                _allItems[i].UpdateUI();
            }
        }
    }

    /// <summary>
    /// Sets the type before activating the object and passing the id.
    /// </summary>
    public void SetRedPoint(RedPoint redPoint, RedPointType redPointType, int id)
    {
        redPoint.RedPointType = redPointType;

        redPoint.gameObject.SetActive(true);
        redPoint.SetId(id);
    }
}
