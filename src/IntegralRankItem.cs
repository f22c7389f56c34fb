/*
 * Draws one leaderboard row: a rank badge, level, name, points, team fighting capacity and three
 * card previews. Init creates three Card instances the first time it runs, stores the row data,
 * and parses its chars string into three CardInfo values before calling UpdateUI. UpdateUI sets
 * the labels, computes capacity from those CardInfo values, and then UpdateCard parses chars again
 * to draw the cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntegralRankItem : MonoBehaviour
{
    public UI2DSprite[] RankSprites;
    public UI2DSprite[] RankBg;
    public UI2DSprite RankNormalBg;
    public UILabel RankLabel;
    public UILabel m_level;
    public UILabel m_name;
    public UILabel m_pointscore;
    public UILabel m_teamfightval;
    public UIGrid m_grid;
  
    private IntegralRankData m_data;
    private List<Card> m_cardlists=new List<Card>();
    /// <summary>
    /// Rebuilt on every Init; UpdateUI reads all three entries, so it depends on Init having run
    /// first.
    /// </summary>
    private List<CardInfo> _cardInfos;

    #region --------Public Methods
    public void Init(IntegralRank manager, IntegralRankData data)
    {
        // Cards are created only once per row object and are reused when the row is recycled with
        // new data.
        if ( m_cardlists==null||m_cardlists.Count==0)
        {
            for (int i = 0; i < 3; i++)
            {
                Card card = ((GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/" + "Items" + "/" + "Card"))).GetComponent<Card>();
                card.transform.parent = m_grid.transform;
                card.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                m_cardlists.Add(card);
            }
        }

        m_data = data;

        // chars holds entries of the form id:star separated by ';'. For example, "12:3;5:0;7:2"
        // yields card 12 with 3 stars, card 5 with 0 stars and card 7 with 2 stars. Fewer than
        // three entries, or any non-numeric part, throws an exception.
        string[] charArr = m_data.chars.Split(new char[] { ';' });
        string[] chars = charArr[0].Split(new char[] { ':' });
        int charid = int.Parse(chars[0]);
        int star = int.Parse(chars[1]);

        CardInfo cardInfo = new CardInfo();
        // The id is cast to byte without a check, so values above 255 wrap; for example, 300
        // becomes 44.
        cardInfo.CardId = (byte)charid;
        cardInfo.CardStar = star;


        string[] chars1 = charArr[1].Split(new char[] { ':' });
        int charid1 = int.Parse(chars1[0]);
        int star1 = int.Parse(chars1[1]);
        CardInfo cardInfo1 = new CardInfo();
        cardInfo1.CardId = (byte)charid1;
        cardInfo1.CardStar = star1;

        string[] chars2 = charArr[2].Split(new char[] { ':' });
        int charid2 = int.Parse(chars2[0]);
        int star2 = int.Parse(chars2[1]);
        CardInfo cardInfo2 = new CardInfo();
        cardInfo2.CardId = (byte)charid2;
        cardInfo2.CardStar = star2;

        _cardInfos = new List<CardInfo>();
        _cardInfos.Add(cardInfo);
        _cardInfos.Add(cardInfo1);
        _cardInfos.Add(cardInfo2);


        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data == null)
        {
            return;
        }

        // Ranks 1 to 3 show the matching sprite and background at index rank - 1, so rank 2 lights
        // RankSprites[1] and RankBg[1]. A rank of 0 or below also enters this branch and lights
        // none.
        if (m_data.rank <= 3)
        {
            RankLabel.gameObject.SetActive(false);

            for (int i = 0; i < RankSprites.Length; i++)
            {
                if (i == m_data.rank - 1)
                {
                    RankSprites[i].gameObject.SetActive(true);
                    RankBg[i].gameObject.SetActive(true);
                }
                else 
                {
                    RankSprites[i].gameObject.SetActive(false);
                    RankBg[i].gameObject.SetActive(false);
                }

                RankNormalBg.gameObject.SetActive(false);
            }
        }
        else
        {
            RankLabel.gameObject.SetActive(true);
            RankLabel.text = m_data.rank.ToString();

            for (int i = 0; i < RankSprites.Length; i++)
            {
              RankSprites[i].gameObject.SetActive(false);
              RankBg[i].gameObject.SetActive(false);
              RankNormalBg.gameObject.SetActive(true);
              // Ranks above 3 use the plain background, drawn as an Advanced sprite with fixed
              // borders; these are reapplied on every loop pass.
              RankNormalBg.type = UIBasicSprite.Type.Advanced;
              RankNormalBg.border = new Vector4(20.50f, 48.75f, 7.98f, 15.34f);
            }
        }

        m_level.text = string.Format("Lv.{0}", m_data.lv);
        m_name.text = m_data.name.ToString();
        m_pointscore.text = string.Format("积分 {0}", m_data.point);

        // The computed capacity is turned into a string and then passed through string.Format with
        // an empty argument.
        m_teamfightval.text = string.Format(Common.CalculateTeamFightingCapacity(m_data.attack, m_data.defence, m_data.health, _cardInfos[0], _cardInfos[1], _cardInfos[2]).ToString(), "");
        UpdateCard();
    }


    void UpdateCard()
    {


        string[] charArr = m_data.chars.Split(new char[] { ';' });
        string[] chars = charArr[0].Split(new char[] { ':' });
        int charid = int.Parse(chars[0]);
        int star = int.Parse(chars[1]);


        string[] chars1 = charArr[1].Split(new char[] { ':' });
        int charid1 = int.Parse(chars1[0]);
        int star1 = int.Parse(chars1[1]);

        string[] chars2 = charArr[2].Split(new char[] { ':' });
        int charid2 = int.Parse(chars2[0]);
        int star2 = int.Parse(chars2[1]);

        Card card = m_cardlists[0];
        // A star value of 0 is shown as 1 on the card, while _cardInfos keeps the 0 from Init for
        // the capacity figure.
        if (star == 0)
            star = 1;
        card.Init(DataManager.CharacterData.GetObject((byte)charid), star, 0, 0);
        card.BoxCollider2d.enabled = false;


        Card card1 = m_cardlists[1];
        if (star1 == 0)
            star1 = 1;
        card1.Init(DataManager.CharacterData.GetObject((byte)charid1), star1,0,0);
        card1.BoxCollider2d.enabled = false;


        Card card2 = m_cardlists[2];
        if (star2 == 0)
            star2 = 1;
        card2.Init(DataManager.CharacterData.GetObject((byte)charid2), star2,0,0);
        card2.BoxCollider2d.enabled = false;
        m_grid.repositionNow = true;

    }
   

    #endregion
    #region --------PrivateMethods
    #endregion
    #region --------Event Handlers
    #endregion
}
