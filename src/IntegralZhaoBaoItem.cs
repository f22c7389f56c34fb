/*
 * Fills one row of a score battle report: attack or defence, win or loss with the score change,
 * opponent name, power, current score, up to three cards and how long ago the battle was. Init
 * builds the three card views once and stores the record and a reference time. UpdateUI then fills
 * the labels and cards, and does nothing until a record is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IntegralZhaoBaoItem : MonoBehaviour
{
    public UILabel CurScoreLbl;
    public UILabel m_state;
    public GameObject AttackTag;
    public GameObject DefenceTag;
    public GameObject[] m_winlose;
    public UILabel m_point;
    public UILabel m_name;
    public UILabel m_zhanli;
    public UILabel m_Time;
    public Transform CardRoot;

    #region 

    private IntegralZhanBaoData m_data;
    private List<Card> m_cardlists = new List<Card>();
    /// <summary>
    /// Reference time for the relative time label; it is passed in by the caller rather than read
    /// from the clock.
    /// </summary>
    private DateTime m_currenttime;

    public void Init(HudIntegralZhanBao manager, IntegralZhanBaoData data , DateTime time)
    {
        // Cards are instantiated only on the first Init. A reused row keeps its three cards,
        // spaced 70 units apart under CardRoot.
        if (m_cardlists == null || m_cardlists.Count == 0 )
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/Items/Card"));
                Card card = go.GetComponent<Card>();
                card.transform.parent = CardRoot;
                card.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                card.transform.localPosition = new Vector3(70 * i, 0, 0);
                m_cardlists.Add(card);
            }
        }
        m_data = data ;
        m_currenttime = time ;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data == null) return;
        UpdateData();
        UpdateCard();
    }

    /// <summary>
    /// 更新基础数据
    /// </summary>
    void UpdateData()
    {
        // type 0 is defence and 1 is attack; any other value leaves the label and tags as they
        // were. result works the same way: -1 is a loss shown in red, 1 a win shown in green.
        if(m_data.type == 0)
        {
            m_state.text = "防守";
            AttackTag.SetActive(false);
            DefenceTag.SetActive(true);

        }else if(m_data.type == 1)
        {
            m_state.text = "攻击";
            AttackTag.SetActive(true);
            DefenceTag.SetActive(false);
        }

        if(m_data.result == -1)
        {
            m_winlose[0].SetActive(false);
            m_winlose[1].SetActive(true);

            // A non-negative change gets a plus sign: 15 shows "+15", 0 shows "+0", -8 shows "-8".
            m_point.text = (m_data.dtpoint >= 0 ? "+" : string.Empty) + m_data.dtpoint.ToString();
            m_point.color = Color.red;
        }else if(m_data.result == 1)
        {
            m_winlose[0].SetActive(true);
            m_winlose[1].SetActive(false);

            m_point.text = (m_data.dtpoint >= 0 ? "+" : string.Empty) + m_data.dtpoint.ToString();
            m_point.color = Color.green;
        }

        UpdateTime();
        m_name.text = m_data.name;
        m_zhanli.text = string.Format("{0}" , m_data.cp);
        CurScoreLbl.text = m_data.point.ToString();
    }

    /// <summary>
    /// 更新卡牌数据
    /// </summary>
    void UpdateCard()
    {
        // chars is read as "id:star" pairs split by ';'. For example "12:3;7:0" gives card 12 at 3
        // stars and card 7 at 0. Pairs with fewer than two parts are skipped, and a non-numeric
        // part makes Parse throw.
        string[] teamstr = m_data.chars.Split(';');
        if (teamstr == null || teamstr.Length == 0) return;
        List<CardInfo> infolists = new List<CardInfo>();
        for (int i = 0; i < teamstr.Length; i++)
        {
            string[] info = teamstr[i].Split(':');
            if (info == null || info.Length < 2) continue;
            CardInfo card = new CardInfo();
            card.CardId = byte.Parse(info[0]);
            card.CardStar = int.Parse(info[1]);
            infolists.Add(card);
        }

        // Cards are filled in order, so there can be no more parsed pairs than the three cards
        // made in Init.
        for (int i = 0; i < infolists.Count; i++)
        {
            Card card = m_cardlists[i];
            card.gameObject.SetActive(true);
            // A star count of 0 is shown as 1.
            if (infolists[i].CardStar == 0)
            {
                infolists[i].CardStar = 1;
            }
            card.Init(DataManager.CharacterData.GetObject(infolists[i].CardId), infolists[i].CardStar, 0, 0);

#region 所长布阵做的修改
            // The card's collider is turned off and drags go to this row's scroll view, so the
            // list scrolls over cards. This needs a UIDragScrollView on the row.
            card.BoxCollider2d.enabled = false;
            UIDragScrollView drag = card.BoxCollider2d.gameObject.GetComponent<UIDragScrollView>();
            if (drag == null) drag = card.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();
            drag.scrollView = this.GetComponent<UIDragScrollView>().scrollView;
            #endregion
        }

        // Leftover cards from an earlier, longer record are hidden.
        for (int i = infolists.Count; i < m_cardlists.Count; i++)
        {
            m_cardlists[i].gameObject.SetActive(false);
        }
    }

    void UpdateTime()
    {
        if (m_data == null) return;
        // Convert.ToDateTime parses the stored time with the current culture.
        DateTime old = System.Convert.ToDateTime(m_data.time);
        TimeSpan time = m_currenttime.Subtract(old);

        string timestr = string.Empty;
        // The buckets count whole units from the largest down, with a month as 30 days and a year
        // as 365. 45 days gives "1 个月前", 10 days gives "1 星期前", and 5 hours gives "5 小时前".
        if (time.Days >= 365)
        {
            timestr = string.Format("{0} 年前", time.Days / 365);
        }
        else if (time.Days >= 30 && time.Days < 365)
        {
            timestr = string.Format("{0} 个月前", time.Days / 30);
        }
        else if (time.Days >= 7 && time.Days < 30)
        {
            timestr = string.Format("{0} 星期前", time.Days / 7);
        }  
        else if (time.Days >= 1 && (time.Days < 7))
        {
            timestr = string.Format("{0} 天前", time.Days);
        }
        else if (time.Hours >= 1 && time.Days < 1)
        {
            timestr = string.Format("{0} 小时前", time.Hours);
        }
        else if (time.Minutes >= 1 && time.Hours < 1)
        {
            timestr = string.Format("{0} 分钟前", time.Minutes);
        }
        else if (time.Seconds < 0)
        {
            timestr = string.Format("{0} 秒前", 0);
        }
        else
        {
            timestr = string.Format("{0} 秒前", time.Seconds);
        }
        
        m_Time.text = timestr;
    }
    #endregion 
}
