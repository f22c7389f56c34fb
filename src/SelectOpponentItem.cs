/*
 * One pooled row in the opponent list. Init creates its three Card children once, and UpdateUI
 * fills the labels, team power and cards from an Adversary. Invoke_Challenge sends the
 * challenge-count request and runs ReduceCountSuccess, which builds a two-player RecRoomState and
 * broadcasts it as REC_ROOM_STATE. It then writes the opponent's uid, an over flag and the team
 * power to player prefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class SelectOpponentItem : MonoBehaviour
{
    public UILabel LvLbl;
    public UILabel NameLbl;
    public UILabel RankLbl;
    public UILabel ScoreLbl;
    public UILabel FighterValue;


    public Transform Grid;

    private Adversary _data;



    /// <summary>
    /// Team power computed in UpdateUI and saved to prefs on a challenge.
    /// </summary>
    private  int _zhandouli;

    /// <summary>
    /// Blocks a second challenge while one is being set up; Init and ReduceCountSuccess clear it.
    /// </summary>
    private bool _challengeBtn;

    private List<CardInfo> _cardInfos = new List<CardInfo>();

    private List<Card> _cards = new List<Card>(); 

    //初始化
    public void Init(HudSelectOpponent manager)
    {
        _challengeBtn = false;

        // A row reused from the pool keeps its cards, so they are created only while the list is
        // empty.
        if (_cards == null || _cards.Count == 0)
        {
            //创建卡牌
            _cards = new List<Card>();
            for (int i = 0; i < 3; i++)
            {
                Card card = ((GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/Items/Card"))).GetComponent<Card>();
                card.transform.parent = Grid.transform;
                card.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
                // Cards sit 55 units apart at scale 0.9, at x 0, 55 and 110.
                card.transform.localPosition = new Vector3(i*55, 0, 0);
                _cards.Add(card);
            }
        }
    }

    //更新UI
    public void UpdateUI(Adversary data)
    {
        _data = data;
        LvLbl.text = "Lv" + _data.Lv.ToString();
        NameLbl.text = string.Format("{0}",_data.Name.ToString());
        // Rank 0 shows the point total with an unranked label instead of a place.
        if (_data.Rank == 0)
        {
            RankLbl.text = "积分:" + _data.Point.ToString();
            ScoreLbl.text = "未入榜";
        }
        else
        {
            RankLbl.text = "积分:" + _data.Point.ToString();
            ScoreLbl.text = "第" + _data.Rank + "名";
        }

        //计算战斗力
        _zhandouli = Common.CalculateTeamFightingCapacity(_data.attack, _data.defence, _data.health, _data.card1, _data.card2, _data.card3);
        FighterValue.text = _zhandouli.ToString();



        _cardInfos.Clear();
        _cardInfos.Add(_data.card1);
        _cardInfos.Add(_data.card2);
        _cardInfos.Add(_data.card3);
        for (int i = 0; i < _cards.Count; i++)
        {
            // A star of 0 is raised to 1 on the CardInfo before the card is drawn.
            if (_cardInfos[i].CardStar == 0)
            {
                _cardInfos[i].CardStar = 1;
            }
            _cards[i].Init(DataManager.CharacterData.GetObject(_cardInfos[i].CardId, true), _cardInfos[i].CardStar, 0, 0);
            // The card's 2D collider is disabled.
            _cards[i].BoxCollider2d.enabled = false;
        }
    }



    //挑战
    public void Invoke_Challenge()
    {
        if (_challengeBtn)
        {
            return;
        }
        _challengeBtn = true;

        // ReduceCountSuccess runs straight after the request call in the same frame, which also
        // clears the guard.
        ProxyUser.Instance.ReqReduceJiFenShaiChallengeCount();
        ReduceCountSuccess();
        // These are written after the room state is broadcast: the opponent uid, an over flag of
        // FALSE and the opponent's team power.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_LOUId.ToString(), _data.Uid);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_Over.ToString(), "FALSE");
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_LOTZDL.ToString(),_zhandouli);
    }

    private void ReduceCountSuccess()
    {
        _challengeBtn = false;
        //直接打
        RecRoomState rrs = new RecRoomState();
        rrs.UserId = ProxyUser.Instance.UserId;
        rrs.FightModeType = (int)FightModeType.ThreeVSThree;
        rrs.IsPlaying = 0;
        // Index 0 holds the player on TeamA and index 1 the opponent on TeamB.
        rrs.RoomUserInfos = new RoomUserInfo[2];

        RoomUserInfo roomUser;
        roomUser = new RoomUserInfo();
        roomUser.UserId = ProxyUser.Instance.UserId;
        roomUser.UserState = RoomUserState.Waiting;
        roomUser.FightTeam = FightTeam.TeamA;

        roomUser.Point = ProxyUser.Instance.RecGetUserIntegralData.info.point;
        byte card1 = 0;
        byte card2 = 0;
        byte card3 = 0;
        // Test3vs3MyTeams overrides the player's cards only when it has exactly three entries and
        // the first is nonzero.
        if (ConfigManager.Instance.Test3vs3MyTeams.Length == 3 && ConfigManager.Instance.Test3vs3MyTeams[0] != 0)
        {
            card1 = ConfigManager.Instance.Test3vs3MyTeams[0];
            card2 = ConfigManager.Instance.Test3vs3MyTeams[1];
            card3 = ConfigManager.Instance.Test3vs3MyTeams[2];
        }
        else
        {
            card1 = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId;
            card2 = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId;
            card3 = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId;
        }
        roomUser.CharacterId = new byte[] { card1, card2, card3 };
        // Stars, weapon ids and skin ids are looked up from ProxyUser by card id, in the same
        // order as CharacterId.
        roomUser.CharacterStars = new int[] { ProxyUser.Instance.GetCurCardStar(card1), ProxyUser.Instance.GetCurCardStar(card2), ProxyUser.Instance.GetCurCardStar(card3) };
        roomUser.WeaponIds = new int[] { ProxyUser.Instance.GetCurrectFashionId(card1, ItemType.Weapon), ProxyUser.Instance.GetCurrectFashionId(card2, ItemType.Weapon), ProxyUser.Instance.GetCurrectFashionId(card3, ItemType.Weapon) };
        roomUser.SkinIds = new int[] { ProxyUser.Instance.GetCurrectFashionId(card1, ItemType.Skin), ProxyUser.Instance.GetCurrectFashionId(card2, ItemType.Skin), ProxyUser.Instance.GetCurrectFashionId(card3, ItemType.Skin) };

        roomUser.NickName = ProxyUser.Instance.NickName;
        rrs.RoomUserInfos[0] = roomUser;

        //对方信息
        List<CardInfo> cards = Common.GetJiFenShaiAdversaryCardIds(_data);
        Vector3 gfx = Common.GetJiFenShaiAdversaryGFX(_data);

        RoomUserInfo opponentUser;
        opponentUser = new RoomUserInfo();
        opponentUser.UserId = _data.Uid;
        opponentUser.UserState = RoomUserState.Waiting;
        opponentUser.FightTeam = FightTeam.TeamB;
        opponentUser.CharacterId = new byte[] { cards[0].CardId, cards[1].CardId, cards[2].CardId };
        opponentUser.WeaponIds = new int[] { cards[0].WeaponId, cards[1].WeaponId, cards[2].WeaponId };
        opponentUser.SkinIds = new int[] { cards[0].SkinId, cards[1].SkinId, cards[2].SkinId };
        opponentUser.NickName = _data.Name;
        // The GFX vector's x, y and z are truncated to ints for attack, defence and health.
        opponentUser.AttackNetwork = (int)gfx.x;
        opponentUser.DefenceNetwork = (int)gfx.y;
        opponentUser.HealthNetwork = (int)gfx.z;
        opponentUser.CharacterStars = new int[] { cards[0].CardStar, cards[1].CardStar, cards[2].CardStar };
        opponentUser.Point = _data.Point;
        rrs.RoomUserInfos[1] = opponentUser;

        ProxyRoom.Instance.JiFenShaiAdversaryData = _data;

        // The locally built state goes out on the REC_ROOM_STATE channel; this method makes no
        // room request.
        BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), rrs);

        // Logs the JinFenShai_StarFight analytics event.
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_StarFight);
    }
}
