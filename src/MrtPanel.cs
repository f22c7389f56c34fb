/*
 * Shows ranking lists per season from RecGetMrtData. Init makes three reusable entries, asks the
 * server for fresh data at most about once a minute, and draws whatever data is already cached.
 * SetData rebuilds the season id list from ranklist and selects the last season. UpdateUI fills
 * the entries, the season title, the days-left tip and the arrow buttons. The arrows step
 * _seasonIndex and redraw; they are hidden at either end of the list, which keeps the index in
 * range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using DG.Tweening;
public class MrtPanel : MonoBehaviour {

    public UIGrid grid;//gridui组件
    public UILabel m_titlelabel;//赛季标题
    public UILabel SeasonTips;//赛季提示
    public GameObject m_LeftButton, m_RightButton;//左右功能按钮
    private RecGetMrtData m_data;//应答数据
    private List<Mrtitem> m_mrtitemlist = new List<Mrtitem>();//多个赛季条目
    private List<int> _seasonIds;//所有的赛季
    private int _seasonIndex=-1;//当前所选中的赛季
    private int _leftDays;//本赛季剩余天数
    /// <summary>
    /// Starts far in the past, and _firstReq being false also forces the first request.
    /// </summary>
    private DateTime _lastReqTime = new DateTime(1900,1,1); //上次请求时间
    public GameObject WaitingNetworkFlag;
    public GameObject NoSeasonRoot;//没赛季时对应的根节点
    public GameObject Headers;//表头
    private bool _init = false;
    private bool _firstReq;
    // Use this for initialization
    public void Init()
    {
        // The three entries are made only once, so later Init calls reuse them.
        if (m_mrtitemlist == null || m_mrtitemlist.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var item = ((GameObject)Instantiate(Resources.Load<GameObject>("Hud/HudDuelingCompetition/mrtitems"))).GetComponent<Mrtitem>();
                item.transform.parent = grid.transform;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                m_mrtitemlist.Add(item);
            }
        }
        //初始化条目，实例化并隐藏3个条目，下面向服务器申请当前的排行榜数据,并显示
        NoSeasonRoot.gameObject.SetActive(false);
        m_LeftButton.gameObject.SetActive(false);
        m_RightButton.gameObject.SetActive(false);
        Headers.gameObject.SetActive(false);
        var timespan = (ServerTime.Instance.GetTime().Subtract(_lastReqTime));
        if (timespan.TotalMinutes>1||!_firstReq)//上次的时间和这次申请时间超过1min就进行申请
        {
            // The request's callback only hides the waiting flag; the new data is drawn by a later
            // SetData call.
            new ReqGetMrtData() { ForceReq = true, ReqSuccessCallback = ReqSuccessCallback }.HttpRequest();
            WaitingNetworkFlag.SetActive(true);
            _lastReqTime = ServerTime.Instance.GetTime();
            _firstReq = true;
        }
        SetData();
        
        _init = true;
    }

    public void ReqSuccessCallback()
    {
        WaitingNetworkFlag.SetActive(false);
    }

    public void SetData()
    {
        // Season ids are taken in the dictionary's enumeration order, and the last one is
        // selected. With no data the index becomes -1, and UpdateUI shows the empty view.
        m_data= ProxyUser.Instance.RecGetMrtData;
        _seasonIds = new List<int>();
        if (m_data != null && m_data.ranklist != null)
        {
            foreach (var item in m_data.ranklist)
            {
                _seasonIds.Add(item.Key);
            }
        }
        _seasonIndex = _seasonIds.Count - 1;
        CalDaysLeft();
        UpdateUI();       
    }

    public void CalDaysLeft()
    {
        var now = ServerTime.Instance.GetTime();
        int daysInMonth = DateTime.DaysInMonth(now.Year, now.Month);
        // Counts today as a day left: on day 30 of a 30-day month the result is 1, and on day 1 it
        // is 30.
        _leftDays = daysInMonth - now.Day + 1;
        if (_leftDays < 0)
        {
            _leftDays = 0;
        }
    }


    public void UpdateUI()
    {
        if (_seasonIndex < 0)//当前赛季列表没有赛季就显示没有赛季图片，不再向下执行，另 上下切换按钮都隐藏掉
        {
            NoSeasonDisplay();
            return;
        }
        else
        {
            NoSeasonRoot.gameObject.SetActive(false);
            Headers.gameObject.SetActive(true);
        }
        m_titlelabel.text =string.Format("第{0}赛季名人堂",_seasonIds[_seasonIndex].ToString());
        // The tip always names the season after the last id, whichever season is selected; for
        // example, ids 3 and 4 give season 5.
        SeasonTips.text = "[623323]距第" + (_seasonIds[_seasonIds.Count - 1] + 1) + "赛季结束还有[-][ef1e02]" + _leftDays + "[-][623323]天[-]";
        var datalist = m_data.ranklist[_seasonIds[_seasonIndex]];
        // Entries past this season's list length are hidden.
        for (int i=0;i< m_mrtitemlist.Count;i++)
        {
            if (i < datalist.Count)
            {
                m_mrtitemlist[i].Init(this, datalist[i]);
                m_mrtitemlist[i].gameObject.SetActive(true);
            }
            else
            {
                m_mrtitemlist[i].gameObject.SetActive(false);
            }
        }
        
        // The grid reposition is delayed 0.1 seconds through Invoke, so it runs after the entries'
        // active states have changed.
        Invoke("Reposition", 0.1f);

        // The left arrow hides on the first season and the right arrow on the last; with one
        // season, both arrows are hidden.
        if (_seasonIndex <= 0)
        {
            m_LeftButton.SetActive(false);
        }
        else
        {
            m_LeftButton.SetActive(true);
        }
        if (_seasonIndex >= (_seasonIds.Count - 1))
        {
            m_RightButton.SetActive(false);
        }
        else
        {
            m_RightButton.SetActive(true);
        }
    }
    public void Reposition()
    { 
        grid.repositionNow=true;
    }
    /// <summary>
    /// There is no bounds check here; the index stays in range only because UpdateUI hides the
    /// arrow at each end.
    /// </summary>
    public void LeftButtonUpdateUI()//向左的箭头按钮
    {
        _seasonIndex--;
        UpdateUI();
    }
    public void RightButtonUpdateUI()//向右箭头的按钮
    {
        _seasonIndex++;
        UpdateUI();
    }

    public void NoSeasonDisplay()//没有赛季就隐藏所有条目，显示没有赛季图片
    {
        Headers.gameObject.SetActive(false);
        NoSeasonRoot.gameObject.SetActive(true);
        m_LeftButton.gameObject.SetActive(false);
        m_RightButton.gameObject.SetActive(false);
        m_titlelabel.text = "暂无名人堂";
    }
}
