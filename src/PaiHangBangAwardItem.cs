/*
 * One row of the ranking reward list. Init stores a reward band, then the row shows its rank text
 * and title and fills a grid with up to three award items from the band's award row.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaiHangBangAwardItem : MonoBehaviour
{
    public UILabel Rank;
    public UILabel ChengHao;
    public UIGrid m_grid;
    public UIDragScrollView m_DragScrollView;

    private ZhanLiRankAwardData m_data;

    private List<NewItem> inss = new List<NewItem>();

    public void Init(ZhanLiRankAwardData data)
    {
        m_data = data;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Does nothing before Init supplies a band.
        if (m_data == null) return;
        UpdateRankAndName();
        UpdateItems();
    }

    /// <summary>
    /// One-element ranges show a single place and two-element ones show a span. Any other length
    /// leaves the rank text unchanged.
    /// </summary>
    private void UpdateRankAndName()
    {
        if (m_data.RankRange.Length == 1)
        {
            Rank.text = string.Format("第 {0} 名", m_data.RankRange[0]);
        }
        else if (m_data.RankRange.Length == 2)
        {
            Rank.text = string.Format("第 {0}~{1} 名", m_data.RankRange[0], m_data.RankRange[1]);
        }
        ChengHao.text = m_data.OtherName;
    }

    private void UpdateItems()
    {
        CreatePrefabs();

        // All three slots are hidden first so a slot left over from a previous band does not stay
        // visible. Only non-zero item counts are shown, and repositionNow makes the grid lay out
        // the visible ones.
        inss[0].gameObject.SetActive(false);
        inss[1].gameObject.SetActive(false);
        inss[2].gameObject.SetActive(false);

        if (m_data != null && m_data.AwardID != 0)
        {
            AwardData awardData = DataManager.GetAwardInfo(m_data.AwardID);

            if (awardData.ItemNum1 != 0)
            {
                inss[0].m_alignment = AlignMentType.Vertical;
                inss[0].transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                inss[0].Init(awardData.ItemID1, awardData.ItemNum1);
                inss[0].gameObject.SetActive(true);
            }

            if (awardData.ItemNum2 != 0)
            {
                inss[1].m_alignment = AlignMentType.Vertical;
                inss[1].transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                inss[1].Init(awardData.ItemID2, awardData.ItemNum2);
                inss[1].gameObject.SetActive(true);
            }

            if (awardData.ItemNum3 != 0)
            {
                inss[2].m_alignment = AlignMentType.Vertical;
                inss[2].transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                inss[2].Init(awardData.ItemID3, awardData.ItemNum3);
                inss[2].gameObject.SetActive(true);
            }
        }
        m_grid.repositionNow = true;
    }

    public void CreatePrefabs()
    {
        // Builds the three item instances only on first use, so later UpdateUI calls reuse them.
        // Each item's background gets a drag-scroll component tied to the list's scroll view, so
        // dragging an item scrolls the list.
        if (inss.Count == 0)
        {
            GameObject itemPrefab = GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Item") as GameObject;

            for (int i = 3; i > 0; i--)
            {
                NewItem ins = (Instantiate(itemPrefab) as GameObject).GetComponent<NewItem>();
                ins.transform.parent = m_grid.transform;
                ins.gameObject.SetActive(false);
                UIDragScrollView obj = ins.m_spritebg.gameObject.AddComponent<UIDragScrollView>();
                obj.scrollView = m_DragScrollView.scrollView;

                inss.Add(ins);
            }
        }
    }
}
