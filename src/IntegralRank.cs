/*
 * Fills a leaderboard in a LoopScrollView from ProxyUser.RecGetIntegralData.ranklist. Init borrows
 * one rank-item prefab from the pool as an inactive template, clones it 11 times under the scroll
 * view, and records the scroll view's starting position, each only on the first call. It then
 * sizes the items and hooks OnItemChange before drawing. Each redraw initialises the items it
 * holds, hides the scroll view and restores its position, and after a 0.2 s timer shows it again
 * and repositions the grid. OnItemChange refills a recycled item from the index parsed from its
 * GameObject name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

public class IntegralRank : MonoBehaviour
{
    private Vector3 _scrollViewOldPos;
    /// <summary>
    /// The position is captured only on the first Init, so later calls restore the original spot
    /// rather than a scrolled one.
    /// </summary>
    private bool _getOldPos = false;

    public LoopScrollView LoopScrollView;
    public UISlider Slider;
    public UIGrid m_grid;
    private RecGetIntegralData m_data;
    private GameObject _rankItemPref;
    private List<GameObject> _inss;
    private List<IntegralRankItem> _loopItems;

    #region --------Public Methods
    public void Init(HudIntegralMatch manager)
    {
        // The borrowed object stays inactive and serves only as the clone source; ReturnResource
        // gives it back to the pool.
        if (_rankItemPref == null) {
            GameObject temp = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/HudIntegralMatch/IntegralRankItem", true);
            _rankItemPref = temp;
            _rankItemPref.transform.parent = this.transform;
            _rankItemPref.gameObject.SetActive(false);

        }

        if (_inss == null) {
            _inss = new List<GameObject>();
            // Eleven clones are made once; later Init calls reuse them because _inss is no longer
            // null.
            for (int k = 0; k < 11; k++)
            {
                GameObject ins = Instantiate(_rankItemPref.gameObject) as GameObject;
                ins.transform.parent = LoopScrollView.transform;
                ins.transform.localPosition = Vector3.zero;
                ins.transform.localScale = Vector3.one;
                _inss.Add(ins);
            }


        }

        if (!_getOldPos) {
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init(false);
        _loopItems = LoopScrollView.GetItemList<IntegralRankItem>();
        foreach (IntegralRankItem item in _loopItems)
        {
            item.GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
            // Each item's widget height is set to the scroll view's cell height so that rows line
            // up with the recycling step.
            item.GetComponent<UIWidget>().height = (int)LoopScrollView.CellHeight;
        }
        LoopScrollView.SetDelegate(OnItemChange, null);
        Slider.value = 0.02f;
        UpdateUI();
    }

    public void UpdateUI()
    {
        m_data = ProxyUser.Instance.RecGetIntegralData;
        if (m_data == null)
        {
            return;
        }

        RefreshRankItem();
    }

    #endregion
    #region --------PrivateMethods
    void RefreshRankItem() {

        // An empty ranklist leaves whatever rows were drawn before.
        if (m_data.ranklist.Count == 0)
        {
            return;
        }

        LoopScrollView.UpdateListItem(m_data.ranklist.Count);
        for (int i = 0; i < m_data.ranklist.Count; i++) {
            // Only entries that have a loop item are filled here. For example, with 30 entries and
            // 11 items, entries 0 to 10 are filled, and the rest are filled through OnItemChange
            // as items are recycled.
            if (i <= _loopItems.Count - 1) {
                _loopItems[i].Init(this, m_data.ranklist[i]);
            }
        }
        // The view stays hidden until Reposition runs, so the grid's layout pass happens out of
        // sight.
        LoopScrollView.gameObject.SetActive(false);
        ReadyReposition(true);
    }

    void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        // Zeroing the panel clip offset together with restoring the position puts the clipping
        // window back at the top of the list.
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }

        // After 0.2 s, Reposition shows the view again and asks the grid for another layout pass.
        GameRunningData.Instance.Timer(0.2f, Reposition);
    }

    void Reposition() {
        LoopScrollView.gameObject.SetActive(true);
        m_grid.repositionNow = true;
    
    }

    #endregion


    #region --------Event Handlers
    public void ReturnResource()
    {
        if (_rankItemPref != null) {
            PoolManager.Instance.ReturnResource(ResourceType.Hud + "/HudIntegralMatch/IntegralRankItem", _rankItemPref);
        }
    }
    #endregion

    private void OnItemChange(GameObject scrollItem)
    {
        if (m_data == null) {
            return;
        }
        // The item's name must be a plain integer, or int.Parse throws. If the index is past the
        // end of ranklist, no entry matches and the item keeps its previous data.
        int itemIndex = int.Parse(scrollItem.name);
        int index = 0;
        foreach (var rankData in m_data.ranklist) {
            if (index == itemIndex) {
                 scrollItem.GetComponent<IntegralRankItem>().Init(this, rankData);
            }
            index++;
        }
    }



}
