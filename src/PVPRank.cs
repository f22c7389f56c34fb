/*
 * Fills a looping scroll view with PVP rank rows. Init lazily prepares a row prefab, 20 copies and
 * the scroll view's original position, then wires the loop view's items and recycle delegate.
 * UpdateUI reads RecRank and binds rows. OnItemChange rebinds a recycled row by the index stored
 * in its name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PVPRank : MonoBehaviour
{
    private Vector3 _scrollViewOldPos;

    private bool _getOldPos = false;
    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;
    RecRank m_data;
    GameObject _rankItemPref;
    List<GameObject> _inss;
    private List<PvpRankItem> _loopItems;

    public void Init(HudPvpRank manager)
    {
        if (_rankItemPref == null)
        {
            // The prefab is borrowed once and hidden, and is kept only as the template for
            // copying.
            GameObject itemGO = PoolManager.Instance.BorrowResource("Hud/DuanWeiAward/HudPvpRank/RankItem");
            _rankItemPref = itemGO;
            _rankItemPref.gameObject.SetActive(false);
        }

        if (_inss == null)
        {
            _inss = new List<GameObject>();
            // Twenty copies are made once, parented under the loop view at the origin and at unit
            // scale.
            for (int i = 0; i < 20; i++)
            {
                var item = Instantiate(_rankItemPref.gameObject) as GameObject;
                item.transform.parent = LoopScrollView.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                _inss.Add(item);
            }
        }

        if (!_getOldPos)
        {
            // The scroll view's start position is recorded once, so ReadyReposition always goes
            // back to where it began.
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init(false);
        _loopItems = LoopScrollView.GetItemList<PvpRankItem>();
        foreach (var item in _loopItems)
        {
            item.GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
        }
        LoopScrollView.SetDelegate(OnItemChange);

        UpdateUI();
    }

    public void UpdateUI()
    {
        m_data = ProxyUser.Instance.RecRank;
        if (m_data == null)
            return;
        RefreshRankItem();
    }

    void RefreshRankItem()
    {   
        // An empty rank list leaves the rows and scroll position unchanged.
        if (m_data.ranklist.Count == 0)
            return;

        LoopScrollView.UpdateListItem(m_data.ranklist.Count);
        for (int i = 0; i < m_data.ranklist.Count; i++)
        {
            // Only the rows the loop view actually holds are bound here; the rest are bound later
            // through OnItemChange as rows recycle.
            if (i <= _loopItems.Count - 1)
            {
                _loopItems[i].Init(this, m_data.ranklist[i]);
            }
        }

        ReadyReposition(true);
    }

    void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        // Zeroing the panel's clip offset together with the restored position scrolls the list
        // back to the top.
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }


    public void ReturnResource()
    {
    }

    void OnItemChange(GameObject scrollItem)
    {
        // Rows are named by data index, so a row named "7" shows ranklist[7]. A name that is not a
        // number makes int.Parse throw, and an index past the list leaves the row unchanged.
        int itemIndex = int.Parse(scrollItem.name);
        int tempCurIndex = 0;
        foreach (var item in m_data.ranklist)
        {
            if (tempCurIndex == itemIndex)
            {
                scrollItem.GetComponent<PvpRankItem>().Init(this, item);
            }
            tempCurIndex++;
        }
    }
}
