/*
 * One row in the PVP rank list. Init makes three display cards under the grid once, stores the
 * RankInfo, and looks up the badge data from the player's pvppoint. UpdateUI then draws the badge,
 * name, points, win rate and rank frame, and the three cards parsed from "id:level" strings. Rows
 * sort by ranknum through CompareTo.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
public class PvpRankItem : MonoBehaviour, IComparable
{
    public Transform DuanWeiRoot;

    private DuanWeiItem _duanWeiItem;

    public UILabel name;
    public UILabel points;
    public UI2DSprite[] RankIcons;
    public UI2DSprite RankBg;
    public UILabel rank;
    [HideInInspector]
    public int ranknum;
    public UILabel winrate;
    public UILabel shengchang;
    public UIGrid m_grid;
    public int rankiconwidth;
    public int m_width;

    RankInfo m_data;

    ParagraphData _duanWeiData;

    List<Card> m_cardlists = new List<Card>();

    public void Init(PVPRank manager, RankInfo data)
    {
        // The cards are created only on the first Init; later calls reuse them.
        if (m_cardlists == null || m_cardlists.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                Card item = ((GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/Items/Card"))).GetComponent<Card>();
                item.transform.parent = m_grid.transform;
                item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                m_cardlists.Add(item);
            }
        }
        m_data = data;

        // The badge is chosen from the player's PVP points, not from the list position.
        _duanWeiData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, m_data.pvppoint);

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data == null)
        {
            return;
        }
        UpdateIconAndLevels();

        UpdateOther();
        UpdateCard();

    }

    /// 更新段位显示图标和等级图标
    private void UpdateIconAndLevels()
    {
        Common.CreateDuanWeiIcon(_duanWeiData, DuanWeiRoot, ref _duanWeiItem, false);
    }

    private void UpdateOther()
    {
        // The UILabel field name hides the inherited Object.name, so here name means the label.
        name.text = m_data.name;
        points.text = m_data.pvppoint.ToString();
        if (m_data.total != 0)
        {
            // The win rate is rounded to the nearest percent; for example, 7 wins out of 9 gives
            // 77.78 + 0.5, which truncates to 78%. Zero games shows 0% so there is no division by
            // zero.
            winrate.text = (int)(((float)m_data.win * 100 / m_data.total) + 0.5f) + "%";
        }
        else
        {
            winrate.text = "0%";
        }
        shengchang.text = m_data.win.ToString();
        ranknum = m_data.rank;
        // Ranks up to Third get an icon and a special frame instead of a number; rank 1 lights
        // RankIcons[0].
        if (m_data.rank <= (int)PvpRankIconType.Third)
        {
            for (int i = 0; i < RankIcons.Length; i++)
            {
                if (i == m_data.rank - 1)
                {
                    RankIcons[i].gameObject.SetActive(true);
                    RankIcons[i].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                }
                else
                {
                    RankIcons[i].gameObject.SetActive(false);
                }

            }
            if (m_data.rank == (int)PvpRankIconType.First)
            {
                RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang1");
                RankBg.type = UIBasicSprite.Type.Advanced;
                RankBg.border = new Vector4(100f, 59.2f, 149.3f, 5f);
            }
            else if (m_data.rank == (int)PvpRankIconType.Second)
            {
                RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang2");
                RankBg.type = UIBasicSprite.Type.Advanced;
                RankBg.border = new Vector4(100f, 55.61f, 149.3f, 9.1f);
            }
            else if (m_data.rank == (int)PvpRankIconType.Third)
            {
                RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang3");
                RankBg.type = UIBasicSprite.Type.Advanced;
                RankBg.border = new Vector4(100f, 55.61f, 149.3f, 9.1f);
            }
            rank.gameObject.SetActive(false);
        }
        else
        {
            // Every other rank uses the plain frame and shows its number in the rank label.
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(21.02f, 56.83f, 7.63f, 7.13f);
            rank.gameObject.SetActive(true);
            rank.text = m_data.rank.ToString();
            foreach (var item in RankIcons)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateCard()
    {
        // Each card string must be "id:level"; a missing ':' or a part that is not a number makes
        // the parse throw.
        string[] cardIds1 = m_data.card1.Split(new char[] { ':' });
        int tempCardId1 = int.Parse(cardIds1[0]);
        int tempCardLevel1 = int.Parse(cardIds1[1]);

        string[] cardIds2 = m_data.card2.Split(new char[] { ':' });
        int tempCardId2 = int.Parse(cardIds2[0]);
        int tempCardLevel2 = int.Parse(cardIds2[1]);

        string[] cardIds3 = m_data.card3.Split(new char[] { ':' });
        int tempCardId3 = int.Parse(cardIds3[0]);
        int tempCardLevel3 = int.Parse(cardIds3[1]);

        Card card = m_cardlists[0];
        // A level of 0 is shown as level 1.
        if (tempCardLevel1 == 0)
        {
            tempCardLevel1 = 1;
        }
        card.Init(DataManager.CharacterData.GetObject((byte)tempCardId1), tempCardLevel1);
        // The collider is turned off so these display cards take no touch input.
        card.BoxCollider2d.enabled = false;
        Card secondCard = m_cardlists[1];

        if (tempCardLevel2 == 0)
        {
            tempCardLevel2 = 1;
        }
        secondCard.Init(DataManager.CharacterData.GetObject((byte)tempCardId2), tempCardLevel2);
        secondCard.BoxCollider2d.enabled = false;
        Card thirdCard = m_cardlists[2];
        if (tempCardLevel3 == 0)
        {
            tempCardLevel3 = 1;
        }
        thirdCard.Init(DataManager.CharacterData.GetObject((byte)tempCardId3), tempCardLevel3);
        thirdCard.BoxCollider2d.enabled = false;

        // The grid lays the three cards out again on its next update.
        m_grid.repositionNow = true;
    }

    public int CompareTo(object obj)
    {
        PvpRankItem t = obj as PvpRankItem;
        // Sorts rows by ascending rank; an argument that is not a PvpRankItem gives null here and
        // throws.
        return ranknum.CompareTo(t.ranknum);
    }
}
