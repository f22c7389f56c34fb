/*
 * Row for one entry of a ranked list, showing a player's name, points, win count, win rate, rank
 * medal, and a lineup of three cards. Init creates the three Card objects once from the prefab
 * under the grid, reuses them on later calls, and fills them from card1 to card3 before calling
 * UpdateUI. UpdateUI shows the medal and a special frame for ranks 1 to 3, and builds the tier
 * icon from the paragraph data that Init looked up by points.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Schema;
using DG.Tweening;

public class Mrtitem : MonoBehaviour
{
    public UIGrid Grid;

    public UILabel PlayerName, Score, WinRate, Wins;

    public UI2DSprite RankBg;

    public UI2DSprite[] RankIcons;

    private DuanWeiItem _duanWeiItem;

    public Transform DuanWeiItemRoot;

    private List<ParagraphData> _pvpDatas;

    private MrtData m_data;

    private ParagraphData _paragraphData;

    private PARAGRAPH_TYPE _type;

    private List<CardInfo> _cardInfos = new List<CardInfo>();

    private List<Card> _card = new List<Card>();

    public void Init(MrtPanel manager, MrtData data)
    {
        // Cards are instantiated only on the first Init, and exactly three are made, matching the
        // three card infos added below.
        if (_card == null || _card.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var item =
                    ((GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/Items/Card"))).GetComponent<Card>();
                item.transform.parent = Grid.transform;
                item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                _card.Add(item);
            }
        }

        m_data = data;

        _type = PARAGRAPH_TYPE.PVP;

        _paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, data.pvppoint);

        _cardInfos.Clear();

        _cardInfos.Add(m_data.card1);
        _cardInfos.Add(m_data.card2);
        _cardInfos.Add(m_data.card3);

        for (int i = 0; i < _cardInfos.Count; i++)
        {
            var card = _card[i];
            // Any TweenScale left on a reused card is destroyed before the card is initialized
            // again.
            var tweenScale = card.GetComponent<TweenScale>();
            if (tweenScale != null)
            {
                Destroy(tweenScale);
            }
            // A star value of 0 is raised to 1 in the card info object itself before the card is
            // drawn.
            if (_cardInfos[i].CardStar == 0)
            {
                _cardInfos[i].CardStar = 1;
            }
            card.Init(DataManager.CharacterData.GetObject(_cardInfos[i].CardId, true),
                _cardInfos[i].CardStar, 0, 0);
            // The collider is turned off so the cards in this row cannot be clicked.
            card.BoxCollider2d.enabled = false;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        for (int i = 0; i < RankIcons.Length; i++)
        {
            // rank is 1-based while RankIcons is 0-based: rank 2 shows RankIcons[1]. A rank
            // outside the array's range shows no icon at all.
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
        // Ranks 1 to 3 each get their own frame sprite with the same border. Other ranks keep
        // whatever frame the sprite already has.
        if (m_data.rank == 1)
        {
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/BG/BianKuang1");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(186.2f, 59.2f, 209.3f, 6.79f);
        }
        else if (m_data.rank == 2)
        {
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/BG/BianKuang2");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(186.2f, 59.2f, 209.3f, 6.79f);
        }
        else if (m_data.rank == 3)
        {
            RankBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/BG/BianKuang3");
            RankBg.type = UIBasicSprite.Type.Advanced;
            RankBg.border = new Vector4(186.2f, 59.2f, 209.3f, 6.79f);
        }

        _pvpDatas = DataManager.GetParagraphDatasByType(PARAGRAPH_TYPE.PVP);


        PlayerName.text = m_data.name;

        Score.text = m_data.pvppoint.ToString();

        // Wins are derived as total times win rate, truncated: 37 games at 0.62 gives 22.94, shown
        // as 22.
        Wins.text = ((int)(m_data.total * m_data.winrate)).ToString();

        // The percentage is rounded by adding 0.5 before truncating: 0.625 gives 62.5 + 0.5 = 63.
        WinRate.text = (int)(m_data.winrate * 100f + 0.5) + "%";


        // _duanWeiItem is passed by ref so the helper can create or reuse the tier icon across
        // updates.
        Common.CreateDuanWeiIcon(_paragraphData, DuanWeiItemRoot, ref _duanWeiItem);
    }
}
