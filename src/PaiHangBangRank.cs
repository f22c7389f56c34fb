/*
 * Shows the combat-power rank list from ProxyUser in a LoopScrollView backed by 20 cloned row
 * objects. Init creates the clones once, records the scroll view's starting position once, binds
 * each row to the scroll view, draws, and then registers OnItemChange. UpdateUI reloads the list,
 * rebuilds the per-uid like flags from PlayerPrefs, fills the first rows and the player's own
 * rank. Rows scrolled into view are filled by OnItemChange, which treats each row's object name as
 * its index in the list. UpdateDianZanData refreshes the rows after a like.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class PaiHangBangRank : MonoBehaviour
{
    Vector3 _scrollViewOldPos;
    bool _getOldPos;

    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;
    RecCombatPowerRankList m_data;
    GameObject _rankItemPref;
    List<GameObject> _inss;
    /// <summary>
    /// Maps each ranked uid to true if it can still be liked today, or false if it is already in
    /// the stored list of liked uids.
    /// </summary>
    public Dictionary<int, bool> ZanCollection;
    public UILabel MyRank;


    /// <summary>
    /// The uids liked today. Rows compare its Count with Common.DianZanCiShu to decide whether the
    /// like button is usable.
    /// </summary>
    List<int> _dianZanLst;
    public List<int> DianZanLst
    {
        get { return _dianZanLst; }
    }

    List<PaiHangBangRankItem> _loopItems;
    public void Init(HudPaiHangBang manager)
    {
        if (_rankItemPref == null)
        {
            // The prefab is borrowed once and hidden, so the clones made from it below start
            // inactive too.
            _rankItemPref = PoolManager.Instance.BorrowResource("Hud/HudPaiHangBang/ZhanLiRankItem", true);
            _rankItemPref.gameObject.SetActive(false);
        }
        if (_inss == null)
        {
            _inss = new List<GameObject>();
            for (int i = 0; i < 20; i++)
            {
                GameObject ins = Instantiate(_rankItemPref.gameObject) as GameObject;
                ins.transform.parent = LoopScrollView.transform;
                ins.transform.localPosition = Vector3.zero;
                ins.transform.localScale = Vector3.one;
                _inss.Add(ins);
            }
        }
        if (!_getOldPos)
        {
            // Recorded only on the first Init, so ReadyReposition always returns to the original
            // position and not to one left scrolled.
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init();
        _loopItems = LoopScrollView.GetItemList<PaiHangBangRankItem>();
        foreach (var v in _loopItems)
        {
            v.GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
        }
        UpdateUI();
        LoopScrollView.SetDelegate(OnItemChange);

    }


    public void UpdateUI()
    {
        m_data = ProxyUser.Instance.RecCombatPowerRankList;
        if (m_data == null)
        {
            return;
        }
        InitZanCondition();
        RefreshRankItem();
        UpdateMyRankInfo();
    }


    public void InitZanCondition()
    {
        if (m_data.ranklist.Count == 0)
        {
            return;
        }

        string lastTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.LastDianZanTime.ToString(),Common.LongLongTime);
        // Falls back to Common.LongLongTime when no record exists. DateTime.Parse throws a
        // FormatException if the stored string cannot be parsed.
        DateTime recordTime = DateTime.Parse(lastTime);
        // Compares only the calendar day, so a record from any earlier day, even one minute before
        // midnight, clears the liked list. LastDianZanTime is not updated here.
        if (recordTime.ToString("yyyy-MM-dd") != ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"))
        {
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.DianZanList.ToString(), "");
        }
        // 已经点过赞的用户列表，直接存储在本地
        string dianZanListStr = PlayerPrefsUtil.GetString(PlayerPrefsEnum.DianZanList.ToString(), "");
        // Reads the comma-separated stored uids. If the result is null, the liked list stays
        // empty.
        int[] dianZanList = Util.GetIntArrayFromString(dianZanListStr, ',');

        _dianZanLst = new List<int>();
        if (dianZanList != null)
        {
            _dianZanLst = dianZanList.ToDynList();
        }

        ZanCollection = new Dictionary<int, bool>();
        for (int i = 0; i < m_data.ranklist.Count; i++)
        {
            if (_dianZanLst.Contains((int)m_data.ranklist[i].uid))
            {
                // Dictionary.Add throws an ArgumentException if the same uid appears twice in
                // ranklist.
                ZanCollection.Add(m_data.ranklist[i].uid, false);
            }
            else
            {
                ZanCollection.Add(m_data.ranklist[i].uid, true);
            }
        }
    }

    void RefreshRankItem()
    {
        if (m_data.ranklist.Count == 0)
        {
            return;
        }
        if (_loopItems == null)
        {
            return;
        }
        // The scroll view is given the full count, but only as many rows as _loopItems holds are
        // filled here; with 50 ranks, rows past that number are filled later by OnItemChange.
        LoopScrollView.UpdateListItem(m_data.ranklist.Count);
        for (int i = 0; i < m_data.ranklist.Count; i++)
        {
            if (i <= _loopItems.Count - 1)
                _loopItems[i].Init(this, m_data.ranklist[i], ZanCollection[m_data.ranklist[i].uid]);
        }
        ReadyReposition(true);
    }

    void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        // Moves the view back to its recorded position and sets the clip offset to zero so the
        // list starts at the top.
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }
    /// <summary>
    /// 滚动的回调
    /// </summary>
    void OnItemChange(GameObject scrollItem)
    {
        // The row's name holds its data index. int.Parse throws if the name is not numeric.
        int id = int.Parse(scrollItem.name);
        int i = 0;

        if (m_data == null)
        {
            return;
        }
        // Walks the list to position id. An id beyond the list's end leaves the row unchanged.
        foreach (CombatPowerRankInfo data in m_data.ranklist)
        {
            if (i == id)
            {
                scrollItem.GetComponent<PaiHangBangRankItem>().Init(this, data, ZanCollection[data.uid]);
            }
            i++;
        }
    }
    public void UpdateDianZanData(int praiseUid)
    {
        // Rebuilds the flags from PlayerPrefs, so the row reflects whatever the stored liked list
        // holds at this moment.
        InitZanCondition();
        // If praiseUid is not in the list, jindex stays 0 and the row currently showing index 0 is
        // the one matched.
        int jindex = 0;
        for (int j = 0; j < ProxyUser.Instance.RecCombatPowerRankList.ranklist.Count; j++)
        {
            if (ProxyUser.Instance.RecCombatPowerRankList.ranklist[j].uid == praiseUid)
            {
                jindex = j;
                break;
            }
        }
        for (int i = 0; i < _loopItems.Count; i++)
        {
            if (_loopItems[i].gameObject.name == jindex.ToString())
            {
                PaiHangBangRankItem item = _loopItems[i];
                if (item != null)
                {
                    if (ZanCollection.ContainsKey(praiseUid))
                    {
                        item.ZZan = ZanCollection[praiseUid];
                        // Shows ProxyUser.Instance.Popularity rather than the row's own cnt value.
                        item.Popularity.text = ProxyUser.Instance.Popularity.ToString();
                    }
                    item.OnPraise(); break;
                }
            }
        }
        // Every cloned row re-runs OnPraise, because the day's like count has changed and may now
        // block the buttons.
        foreach (GameObject b in _inss)
        {
            b.GetComponent<PaiHangBangRankItem>().OnPraise();
        }
    }
    public void UpdateMyRankInfo()
    {
        int myRank = m_data.urank;
        MyRank.text = "[623323]我的排名：第[-][ef1e02]" + myRank.ToString() + "[-][623323]名[-]";
    }
}
