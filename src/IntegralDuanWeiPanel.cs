/*
 * Builds the tier-award list by borrowing one pooled IntegralDuanWeiItem per entry in
 * DataManager.IntegralDuanWeiAwardsData and laying them out in m_grid. ReturnResource gives them
 * all back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntegralDuanWeiPanel : MonoBehaviour {
	public UIGrid m_grid;
	private List<IntegralDuanWeiItem> m_itemlists = new List<IntegralDuanWeiItem>();

	public void Init(HudIntegralAward manager) {
		Debug.Log("打开段位面板1");
		UpdateUI();
	}

	public void UpdateUI() {
		if (DataManager.IntegralDuanWeiAwardsData==null)
			return;
		Debug.Log("打开段位面板2");
        // Items from the previous call go back to the pool first, so repeated UpdateUI calls don't
        // stack duplicate rows.
        ReturnResource();
		for (int i = 0; i < DataManager.IntegralDuanWeiAwardsData.Objects.Count; i++) {
			GameObject go = PoolManager.Instance.BorrowResource("Hud/HudIntegralAward/IntegralDuanWeiItem", true, PoolType.None);
			IntegralDuanWeiItem item = go.GetComponent<IntegralDuanWeiItem>();
			item.Init(this, DataManager.IntegralDuanWeiAwardsData.Objects[i]);
			m_itemlists.Add(item);
			go.transform.parent = m_grid.transform;
			go.transform.localScale = Vector3.one;
		}
		// Lays out the new children straight away rather than on the grid's next update.
		m_grid.Reposition();
	}

	public void ReturnResource() {
		for (int i = 0; i < m_itemlists.Count; i++) {
			PoolManager.Instance.ReturnResource("Hud/HudIntegralAward/IntegralDuanWeiItem", m_itemlists[i].gameObject, true);
		}
		m_itemlists.Clear();
	}
}
