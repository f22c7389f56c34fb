/*
 * Sets up the rank-award list on a LoopScrollView. It makes 20 reusable row instances once, fills
 * the visible rows from DataManager.RankAwardData, and fills the rest through OnItemChange as rows
 * scroll into view. The original scroll position is recorded once and restored on every refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntegralPaiMingPanel : MonoBehaviour {
	public GameObject SelectIcon;
	public LoopScrollView LoopScrollView;
	public UIGrid m_grid;
	private List<RankAwardData> _rankAwardDatas;
	private GameObject _itemPref;
	private List<GameObject> _inss;
	private List<IntegralPaiMingItem> _loopItems;
	private Vector3 _scrollViewOldPos;
	private bool _getOldPos = false;
	public void Init(HudIntegralAward manager) {
		// The pooled item is kept inactive and used only as a template for the clones below.
		if (_itemPref == null) {
			GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud.ToString()+"/HudIntegralAward/IntegralPanMingItem", true, PoolType.None);
			_itemPref = go;
			_itemPref.gameObject.SetActive(false);
		}
		if (_inss == null) {
			_inss = new List<GameObject>();
			// 20 row instances are created only on the first Init and placed under the
			// LoopScrollView.
			for (int i = 0; i < 20; i++) {
				GameObject ins = Instantiate(_itemPref.gameObject) as GameObject;
				ins.transform.parent = LoopScrollView.transform;
				ins.transform.localPosition = Vector3.zero;
				ins.transform.localScale = Vector3.one;
				_inss.Add(ins);
			}			
		}
		// The original scroll position is captured only once, so later refreshes return to the
		// true start rather than to a scrolled offset.
		if (!_getOldPos) {
			_scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
			_getOldPos = true;
		}		
		LoopScrollView.Init(false);
		_loopItems = LoopScrollView.GetItemList<IntegralPaiMingItem>();
		foreach (var items in _loopItems) {
			items.GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
		}
		UpdateUI();
		// The scroll delegate is set after the first fill, so rows reused from now on are filled
		// by OnItemChange.
		LoopScrollView.SetDelegate(OnItemChange, null);
	}

	public void UpdateUI() {
		_rankAwardDatas = DataManager.RankAwardData.Objects;
		if (_rankAwardDatas == null) return;
        RefreshRankItem();
	}
    private void RefreshRankItem()
    {
        if (_rankAwardDatas.Count == 0)
        {
            return;
        }
        LoopScrollView.UpdateListItem(_rankAwardDatas.Count);
        for (int i = 0; i < _rankAwardDatas.Count; i++)
        {
            // Only as many entries as there are loop rows are filled here. Later entries are
            // filled by OnItemChange when scrolled to.
            if (i <= _loopItems.Count - 1)
            {
                _loopItems[i].Init(this, _rankAwardDatas[i]);
            }
        }
       
        ReadyReposition(true);
    }
	private void ReadyReposition(bool resetPosition) {
		m_grid.enabled = true;
		// Restores the saved position and clears the clip offset, so the list starts at the top.
		LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
		LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		if(resetPosition) {
			LoopScrollView.m_scrollView.ResetPosition();
			m_grid.repositionNow = true;
		}		
	}

	public void ReturnResource() {
	}

	private void OnItemChange(GameObject scrollItem) {
		// Row names carry the data index. The loop walks the list to that index. An index past the
		// end leaves the row unchanged, and a non-numeric name makes int.Parse throw.
		int index = int.Parse(scrollItem.name);
		int i = 0;
		foreach (RankAwardData item in _rankAwardDatas) {
			if (i == index) {
				scrollItem.GetComponent<IntegralPaiMingItem>().Init(this, item);
			}
			i++;
		}		
	}
}
