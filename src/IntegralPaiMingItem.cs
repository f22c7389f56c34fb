/*
 * One row of the rank-award list. It shows a rank badge and frame chosen by the rank ID, plus up
 * to three pooled reward icons from the award linked to that rank. IntegralPaiMingPanel calls Init
 * again with new data as the loop scroll view reuses rows.
 */
using UnityEngine;
using System.Collections;

public class IntegralPaiMingItem : MonoBehaviour {
	public UI2DSprite[] RankIcons;
	public UI2DSprite RankBg;
    public UILabel rank;
    private int ranknum;
	private RankAwardData m_data;
    public UIGrid m_grid;
    public UILabel m_ranknum;
	public int Numwidth = 50;

	private ArrayList m_newitemlists = new ArrayList();
	public void Init(IntegralPaiMingPanel manager, RankAwardData data) {
		m_data = data;
		UpdateUI();
	}

	public void UpdateUI() {
		if (m_data == null) return;
        UpdateRankIcon();
		UpdateItems();
	}
  
	private void UpdateRankIcon() {
        if (m_data == null)
            return;
        ranknum = m_data.ID;
		// For ranks 1–3, only the icon at index ID-1 is shown, scaled to 1.2. The rest are hidden.
		if(m_data.ID<=3)
		for (int i = 0; i < RankIcons.Length; i++) {
			if(i==m_data.ID-1)
			{
				RankIcons[i].gameObject.SetActive(true);        
				RankIcons[i].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			}
			else {
				RankIcons[i].gameObject.SetActive(false);    
			}
				
		}
		// Each of the top three gets its own frame sprite and sliced-border values.
		if(m_data.ID==1)
			
		{
			RankBg.sprite2D =Common.GetSpriteFromResources(ResourceType.Textures.ToString()+ "/BG/BianKuang1",false);
			RankBg.type = UIBasicSprite.Type.Advanced;
			RankBg.border = new Vector4(100, 59.2f, 149.3f, 5);
		}
	
		else if(m_data.ID==2)
		{
			RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/BG/BianKuang2",false);
			RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(100, 55.61f, 149.3f, 9.1f);			
		
		}
		else if (m_data.ID == 3)
		{
			RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/BG/BianKuang3",false);
			RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(100, 55.61f, 149.3f, 9.1f);
			
		}
		// Ranks above 3 use the generic frame, show the number as text and hide every icon.
		if(m_data.ID<=3)
            rank.gameObject.SetActive(false);
		else {
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/BG/BianKuang", false);
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(21.02f, 56.83f, 7.63f, 7.13f);
            rank.gameObject.SetActive(true);
            rank.text = m_data.ID.ToString();
            foreach (UI2DSprite icons in RankIcons)
            {
                icons.gameObject.SetActive(false);
            }
		}

    }

	private void UpdateItems() {
		// The previous reward icons go back to the pool first, because rows are reused with new
		// data.
		ReturnResource();
		AwardData awardData = DataManager.GetAwardInfo(m_data.AwardID);
		// Each of the three item slots is shown only when its count is nonzero, so a row has 0–3
		// icons.
		if (awardData.ItemNum1 != 0) {
			GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item2", true, PoolType.None);
			NewItem2 item = go.GetComponent<NewItem2>();
			item.Init(awardData.ItemID1, awardData.ItemNum1, 0);
			item.m_numLabel.fontSize = 20;
			// Strips any leading '+' that Init puts on the count text.
			item.m_numLabel.text = item.m_numLabel.text.TrimStart(new char[] { '+' });
			// Gives the icon a UIDragScrollView that points at this row's scroll view, so a drag
			// that starts on an icon still scrolls the list.
			UIDragScrollView dsv = item.m_icon.gameObject.GetComponent<UIDragScrollView>();
			if (dsv == null) dsv = item.m_icon.gameObject.AddComponent<UIDragScrollView>();
			dsv.scrollView = this.GetComponent<UIDragScrollView>().scrollView;
			m_newitemlists.Add(item);
			go.transform.parent = m_grid.transform;
			go.transform.localScale = Vector3.one;
		}
		if (awardData.ItemNum2 != 0) {
			GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item2", true, PoolType.None);
			NewItem2 item = go.GetComponent<NewItem2>();
			item.Init(awardData.ItemID2, awardData.ItemNum2, 0);
			item.m_numLabel.fontSize = 20;
			item.m_numLabel.text = item.m_numLabel.text.TrimStart(new char[] { '+' });
			UIDragScrollView dsv = item.m_icon.gameObject.GetComponent<UIDragScrollView>();
			if (dsv == null) dsv = item.m_icon.gameObject.AddComponent<UIDragScrollView>();
			dsv.scrollView = this.GetComponent<UIDragScrollView>().scrollView;
			m_newitemlists.Add(item);
			go.transform.parent = m_grid.transform;
			go.transform.localScale = Vector3.one;
		}
		if (awardData.ItemNum3 != 0) {
			GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item2", true, PoolType.None);
			NewItem2 item = go.GetComponent<NewItem2>();
			item.Init(awardData.ItemID3, awardData.ItemNum3, 0);
			item.m_numLabel.fontSize = 20;
			item.m_numLabel.text = item.m_numLabel.text.TrimStart(new char[] { '+' });
			UIDragScrollView dsv = item.m_icon.gameObject.GetComponent<UIDragScrollView>();
			if (dsv == null) dsv = item.m_icon.gameObject.AddComponent<UIDragScrollView>();
			dsv.scrollView = this.GetComponent<UIDragScrollView>().scrollView;
			m_newitemlists.Add(item);
			go.transform.parent = m_grid.transform;
			go.transform.localScale = Vector3.one;
		}
        // Defers the layout to the grid's next update, not at once.
        m_grid.repositionNow = true;
	}

	public void ReturnResource() {
		for (int i = 0; i < m_newitemlists.Count; i++) {
			PoolManager.Instance.ReturnResource(ResourceType.Hud + "/Items/Item2", (m_newitemlists[i] as NewItem2).gameObject, true);
		}
		m_newitemlists.Clear();
	}
}
