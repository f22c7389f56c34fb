/*
 * Shows the player's own integral standing: a tier icon and name chosen from the point total, plus
 * rank, points, team fighting capacity and three cards. Init creates three Card instances once and
 * then calls UpdateUI. UpdateUI reads ProxyUser.RecGetUserIntegralData.info and does nothing until
 * it is present. UpdateDuanWei maps the points to tier data, and UpdateCard fills the labels and
 * cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntegralRightPanel : MonoBehaviour
{
    public Transform DuanWeiItemRoot;
    /// <summary>
    /// Passed by ref to Common.CreateDuanWeiIcon, which receives the item from earlier calls and
    /// can assign a new one.
    /// </summary>
    private DuanWeiItem DuanWeiItem;


    public UILabel m_duabweiname;
    public UILabel m_rank;
    public UILabel m_point;
    public UILabel m_cppoint;
    public UIGrid m_grid;
    public int m_width;

    private UserIntegralData m_data;
    private List<Card> m_cardlists = new List<Card>();
    private List<CardInfo> _cardInfos = new List<CardInfo>();

    #region --------Public Methods
    public void Init(HudIntegralMatch manager)
    {
        if (m_cardlists==null||m_cardlists.Count == 0) {
            for (int i = 0; i < 3; i++)
            {
                Card card = ((GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/" + "Items" + "/" + "Card"))).GetComponent<Card>();
                card.transform.parent = m_grid.transform;
                card.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                m_cardlists.Add(card);
            }
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }

        m_data = ProxyUser.Instance.RecGetUserIntegralData.info;

        if (m_data == null)
        {
            return;
        }

        UpdateDuanWei();
        UpdateCard();
    }

    void UpdateDuanWei()
    {
        // Tier data is looked up from the integral tier table by the player's current points.
        ParagraphData paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, m_data.point);
        Sprite iconSprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/" + "DuanWei" + "/" + PARAGRAPH_TYPE.INTEGRAL.ToString() + "/" + paragraphData.IconName);
        Sprite textSprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/" + "DuanWei" + "/" + PARAGRAPH_TYPE.INTEGRAL.ToString() + "/Text/" + paragraphData.LevelStar);
        m_duabweiname.text = paragraphData.AwardName;


        Common.CreateDuanWeiIcon(paragraphData, DuanWeiItemRoot, ref this.DuanWeiItem);
    }

    public void UpdateCard()
    {
        // The [ef1e02] ... [-] wrappers are NGUI colour tags around each value.
        m_rank.text ="[ef1e02]" + m_data.rank.ToString()+"[-]";
        m_point.text = "[ef1e02]" + m_data.point.ToString() + "[-]";
        UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;
        UserIntegralData integralData = ProxyUser.Instance.RecGetUserIntegralData.info;
        // Capacity combines the logged-in user's attack, defence and health with the three
        // integral cards, and is computed before the star fix-up below.
        int cpInt = Common.CalculateTeamFightingCapacity(userInfo.Attack, userInfo.Defence, userInfo.Health, integralData.Card1, integralData.Card2, integralData.Card3);
        m_cppoint.text = "[ef1e02]" + cpInt.ToString() + "[-]";

        _cardInfos.Clear();
       _cardInfos.Add(m_data.Card1);
       _cardInfos.Add(m_data.Card2);
       _cardInfos.Add(m_data.Card3);

        // m_cardlists and _cardInfos both hold three entries, so the same index is used for both.
        for (int i = 0; i < m_cardlists.Count; i++)
        {
            // The list indexer assignment compiles only because CardInfo is a reference type here,
            // so a 0 star is raised to 1 in the cached user data itself. Later capacity
            // calculations then see the 1.
            if (_cardInfos[i].CardStar == 0)
            {
                _cardInfos[i].CardStar = 1;
            }
            m_cardlists[i].Init(DataManager.CharacterData.GetObject(_cardInfos[i].CardId), _cardInfos[i].CardStar,0,0);
            m_cardlists[i].BoxCollider2d.enabled = false;
        }
        m_grid.repositionNow = true;

    }

 

    public void OpenIntegralAwardsPanel()
    {
        HudManager.Instance.OpenHud(HudType.HudIntegralAward);
    }
    #endregion

}
