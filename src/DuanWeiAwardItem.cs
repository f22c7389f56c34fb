/*
 * Renders one row of a tier award list: tier icon, award name, score range and up to three reward
 * items from the award table. Init stores the ParagraphData and renders it, and UpdateUI can
 * re-render later. The three reward NewItem objects are created once, lazily, under m_grid and
 * reused on later updates. The owner sets m_type before Init, because it decides how the reward
 * items are scaled.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuanWeiAwardItem : MonoBehaviour
{
    public Transform DuanWeiRoot;
    private DuanWeiItem DuanWeiItem;
    public UILabel m_level;
    public UILabel m_AwardName;
    public UILabel m_Score;
    public UIGrid m_grid;
    public int m_width = 0;

    public PARAGRAPH_TYPE m_type = PARAGRAPH_TYPE.None;

    private ParagraphData m_data;
    private List<NewItem> inss = new List<NewItem>();

    private string[] m_levels = new string[] { "一", "二", "三", "四", "五" };

    public void Init(ParagraphData data)
    {
        m_data = data;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Without data, rendering does nothing, so UpdateUI before Init leaves the row as it is.
        if (m_data == null)
        {
            return;
        }

        Common.CreateDuanWeiIcon(m_data, DuanWeiRoot, ref DuanWeiItem);
        UpdateAwardName();
        UpdateScore();
        UpdateItems();
    }

    private void UpdateAwardName()
    {
        m_AwardName.text = m_data.AwardName;
    }

    private void UpdateScore()
    {
        // One score is an open lower bound: {2000} shows "2000分以上". Two scores are a range: {1000,
        // 1999} shows "1000-1999分". Any other length leaves the label unchanged.
        if (m_data.scores.Length == 1)
        {
            m_Score.text = string.Format("{0}分以上", m_data.scores[0]);
        }
        else if (m_data.scores.Length == 2)
        {
            m_Score.text = string.Format("{0}-{1}分", m_data.scores[0], m_data.scores[1]);
        }
    }

    private void UpdateItems()
    {
        // This makes sure three slots exist before inss[0] to inss[2] are indexed below.
        CreatePrefabs();
        AwardData awardItem = DataManager.GetAwardInfo(m_data.AwardID);
        // A zero count leaves that slot untouched. A fresh slot stays inactive, so only rewards
        // with a count appear.
        if (awardItem.ItemNum1 != 0)
        {
            // PVP rows show vertical items at scale 1.5 and INTEGRAL rows at 1.05. Other types
            // keep the item's current alignment and scale.
            if (m_type == PARAGRAPH_TYPE.PVP)
            {
                inss[0].m_alignment = AlignMentType.Vertical;
                inss[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (m_type == PARAGRAPH_TYPE.INTEGRAL)
            {
                inss[0].m_alignment = AlignMentType.Vertical;
                inss[0].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            }
            inss[0].Init(awardItem.ItemID1, awardItem.ItemNum1);
            inss[0].gameObject.SetActive(true);
        }

        if (awardItem.ItemNum2 != 0)
        {
            if (m_type == PARAGRAPH_TYPE.PVP)
            {
                inss[1].m_alignment = AlignMentType.Vertical;
                inss[1].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (m_type == PARAGRAPH_TYPE.INTEGRAL)
            {
                inss[1].m_alignment = AlignMentType.Vertical;
                inss[1].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            }
            inss[1].Init(awardItem.ItemID2, awardItem.ItemNum2);
            inss[1].gameObject.SetActive(true);
        }

        if (awardItem.ItemNum3 != 0)
        {
            if (m_type == PARAGRAPH_TYPE.PVP)
            {
                inss[2].m_alignment = AlignMentType.Vertical;
                inss[2].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (m_type == PARAGRAPH_TYPE.INTEGRAL)
            {
                inss[2].m_alignment = AlignMentType.Vertical;
                inss[2].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            }
            inss[2].Init(awardItem.ItemID3, awardItem.ItemNum3);
            inss[2].gameObject.SetActive(true);
        }
        // The grid re-lays out on its next update, so the newly activated items are spaced
        // correctly.
        m_grid.repositionNow = true;
    }

    public void CreatePrefabs()
    {
        if (inss.Count == 0)
        {
            // Three items are made only when the list is empty; the loop runs 3, 2, 1 purely as a
            // count.
            for (int i = 3; i > 0; i--)
            {
                //创建奖励
                NewItem script = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/" + "Item") as GameObject) as GameObject).GetComponent<NewItem>();
                script.transform.parent = m_grid.transform;
                script.gameObject.SetActive(false);
                // A drag-scroll component on each reward background points at the row's own scroll
                // view, so dragging over a reward still scrolls the list. This requires the row to
                // carry a UIDragScrollView.
                UIDragScrollView item = script.m_spritebg.gameObject.AddComponent<UIDragScrollView>();
                item.scrollView = GetComponent<UIDragScrollView>().scrollView;
                inss.Add(script);
            }
        }
    }
}
