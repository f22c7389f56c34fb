/*
 * Prepares a level before battle. It loads the level's data, trims or fills the user's battle
 * lineup to the level's person limit through server requests, shows the recommended fighting
 * value, and fills a three-slot character panel. It talks to the change-member HUD through
 * broadcast messages registered in AddListener and released in ReleaseListener, so those two must
 * stay paired. OpenBattleReadyRightPanel opens that HUD and shrinks this view with
 * CharTrans(false); a close or a successful change restores the view with CharTrans(), and a close
 * also reruns SetData. Invoke_Go starts the battle scene for the stored level id.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;

public class HudLevelReady : HudBase
{
    public BattleReadyCharPanel BattleReadyCharPanel;//前3角色装备有动画面板
    public LevelReadyLeftPanel LevelReadyLeftPanel;

    public NormalLevelBottomPanel LevelReadyBottomPanel;
    public GameObject DoTweenPanel1;

    private int _levelId;
    public UILabel ZDLValue;
    private NewLevelData _levelData;
    /// <summary>
    /// These are the characters the level appoints; when there are any, they replace the user's
    /// lineup in the panel and block lineup edits.
    /// </summary>
    private Dictionary<int, CardInfo> _appointCharacters;

    /// <summary>
    /// 扫荡剩余次数
    /// </summary>
    public int MopLeftNum = 5;

    public NewLevelData LevelData
    {
        get
        {
            return _levelData;
        }
    }

    public Dictionary<int, CardInfo> AppointCharacters
    {
        get
        {
            return _appointCharacters;
        }
    }

    public override void Init()
    {
        base.Init();

        LevelReadyLeftPanel.gameObject.SetActive(true);
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.gameObject.SetActive(true);
        }
        LevelReadyLeftPanel.Init(this);
        CharTrans();
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);

        Broadcast.BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);

        Broadcast.BroadcastMsg.Instance.AddListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);

        Broadcast.BroadcastMsg.Instance.AddListener<bool, byte>(MSG_HUD.REQ_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnReqChangeGoToBattle);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnChangeBattleCards);

        // The bottom panel's listeners are attached and detached together with this HUD's own
        // listeners.
        LevelReadyBottomPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<bool, byte>(MSG_HUD.REQ_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnReqChangeGoToBattle);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnChangeBattleCards);

        LevelReadyBottomPanel.ReleaseListener();
    }

    public override void Invoke_Close()
    {
        // While the change-member HUD is open, closing asks it to submit its members and leaves
        // this HUD as it is.
        HudChangeMember hudChangeMember = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (hudChangeMember != null)
        {
            hudChangeMember.Invoke_ReqMembers();
            return;
        }
        // A recorded former HUD is reopened first. The level type then picks the list HUD to open:
        // adventure opens the level map, elite opens the elite list, and resources opens the
        // resources HUD.
        if (HudMain.Instance.NestCommonPanel.formerHud != HudType.None)
        {
            HudManager.Instance.OpenHud(HudMain.Instance.NestCommonPanel.formerHud);
        }
        HudBase hudBase = null;

        if (_levelData.LevelSystemType == LevelSystemType.AdventureLevel)
        {
            hudBase = HudManager.Instance.OpenHud(HudType.HudLevelMap);
        }

        if (_levelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            hudBase = HudManager.Instance.OpenHud(HudType.HudEliteLevel);
        }

        //金币副本
        if (_levelData.LevelSystemType == LevelSystemType.ResourcesLevel)
        {
            hudBase = HudManager.Instance.OpenHud(HudType.HudResources);
        }

        // Pooled cards are returned only when a list HUD was opened for the level type.
        if (hudBase != null && BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.ReturnCardsToPool();
        }
    }

    private void UpdatePLayerData()
    {
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }

        // When no panel is assigned, one is loaded on first use and parented under DoTweenPanel1
        // with zero offset and unit scale.
        if (BattleReadyCharPanel == null)
        {
            object obj = GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/Other/BattleReadyCharPanel");
            GameObject go = obj as GameObject;
            BattleReadyCharPanel = (Instantiate(go) as GameObject).GetComponent<BattleReadyCharPanel>();
            BattleReadyCharPanel.transform.parent = DoTweenPanel1.transform;
            BattleReadyCharPanel.transform.localPosition = Vector3.zero;
            BattleReadyCharPanel.transform.localScale = Vector3.one;
        }
        List<CardInfo> cards = new List<CardInfo>();

        // Each of the three current-card slots reads its star from the Cards dictionary only when
        // its id is non-zero, so an empty slot keeps the CardInfo defaults. Weapon and skin ids
        // are looked up either way.
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = ProxyUser.Instance.RecLogin.UserInfo.CurCard1;
        if (ProxyUser.Instance.RecLogin.UserInfo.CurCard1 != 0)
        {
            cardInfo.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[ProxyUser.Instance.RecLogin.UserInfo.CurCard1];
        }
        cardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Weapon);
        cardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Skin);
        cards.Add(cardInfo);

        cardInfo = new CardInfo();
        cardInfo.CardId = ProxyUser.Instance.RecLogin.UserInfo.CurCard2;
        if (ProxyUser.Instance.RecLogin.UserInfo.CurCard2 != 0)
        {
            cardInfo.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[ProxyUser.Instance.RecLogin.UserInfo.CurCard2];
        }
        cardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Weapon);
        cardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Skin);
        cards.Add(cardInfo);

        cardInfo = new CardInfo();
        cardInfo.CardId = ProxyUser.Instance.RecLogin.UserInfo.CurCard3;
        if (ProxyUser.Instance.RecLogin.UserInfo.CurCard3 != 0)
        {
            cardInfo.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[ProxyUser.Instance.RecLogin.UserInfo.CurCard3];
        }
        cardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Weapon);
        cardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Skin);
        cards.Add(cardInfo);
        // Appointed characters replace the user's three cards entirely, in the dictionary's
        // enumeration order.
        if (_appointCharacters != null && _appointCharacters.Count > 0)
        {
            cards = new List<CardInfo>();
            foreach (KeyValuePair<int, CardInfo> info in _appointCharacters)
            {
                cards.Add(info.Value);
            }
        }
        // Pads the list to three entries, so one appointed character yields one filled item and
        // two empty CardInfo items.
        while (cards.Count < 3)
        {
            cards.Add(new CardInfo());
        }
        BattleReadyCharPanel.Init(cards, true);

        BattleReadyCharPanel.SetAnimData(
        new Vector3(-150f, 0, 0),
        new Vector3(0.8f, 0.8f, 0.8f),
        new Vector3(-147f, 69f, 0),
        new Vector3(0.7f, 0.7f, 0.7f));
        BattleReadyCharPanel.UpdateUI();
    }

    private void OnCloseHudChangeMember()
    {
        // Rerunning SetData after the change HUD closes syncs the lineup to the limit again and
        // redraws the panels for the same level.
        CharTrans();
        SetData(_levelData.Id);
    }

    private void OnChangeMemberSuccess()
    {
        CharTrans();
        HudManager.Instance.CloseHud(HudType.HudChangeMember, false, null);
    }

    private void OnSetChangeMember(Dictionary<int, CardInfo> selectCardInfos)
    {
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.SetData(selectCardInfos);
        }
    }

    public void OnReqChangeMember(List<CardInfo> cardInfos)
    {
        ProxyUser.Instance.ReqSingleChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
    }

    public void SetData(int levelId)
    {
        _levelId = levelId;
        _levelData = DataManager.NewLevelData.GetObject(_levelId);
        _appointCharacters = Common.GetAppointCharacters(_levelData);

        // When the lineup is over the level's limit, every battle card at an index equal to or
        // beyond the limit is sent off. With limit 2 and 3 cards, the card at index 2 gets
        // ReqGoToBattle(false, id).
        if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count > _levelData.LevelPersonLimit)
        {
            List<byte> removeList = new List<byte>();
            for (int i = 0; i < ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count; i++)
            {
                if (i >= _levelData.LevelPersonLimit)
                {
                    removeList.Add((byte)ProxyUser.Instance.RecLogin.UserInfo.BattleCards[i]);
                }
            }

            for (int i = 0; i < removeList.Count; i++)
            {
                ProxyUser.Instance.ReqGoToBattle(false, removeList[i]);
            }
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count < _levelData.LevelPersonLimit)
        {
            // When the lineup is under the limit, current cards 1 to 3 are added in that order,
            // skipping zero ids and cards already in battle, until the shortfall is used up. With
            // limit 3 and 1 battle card, at most two cards are added.
            int range = _levelData.LevelPersonLimit - ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count;
            List<byte> addList = new List<byte>();
            int num = range;
            if (num > 0)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(ProxyUser.Instance.RecLogin.UserInfo.CurCard1) && ProxyUser.Instance.RecLogin.UserInfo.CurCard1 != 0)
                {
                    addList.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard1);
                    num--;
                }
            }

            if (num > 0)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(ProxyUser.Instance.RecLogin.UserInfo.CurCard2) && ProxyUser.Instance.RecLogin.UserInfo.CurCard2 != 0)
                {
                    addList.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard2);
                    num--;
                }
            }

            if (num > 0)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(ProxyUser.Instance.RecLogin.UserInfo.CurCard3) && ProxyUser.Instance.RecLogin.UserInfo.CurCard3 != 0)
                {
                    addList.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard3);
                    num--;
                }
            }
            for (int i = 0; i < addList.Count; i++)
            {
                ProxyUser.Instance.ReqGoToBattle(true, addList[i]);
            }


        }

        // Fighting capacity from attack, defence and health picks the color tag for the
        // recommended value: one tag when it meets or exceeds the recommendation, another when it
        // falls below.
        int ZDL = Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, ProxyUser.Instance.RecLogin.UserInfo.Defence, ProxyUser.Instance.RecLogin.UserInfo.Health);

        if (ZDL >= _levelData.RecommendedFighting)
        {
            ZDLValue.text = "[623223]推荐战力：[-][17d020]" + _levelData.RecommendedFighting.ToString() + "[-]";
        }
        else
        {
            ZDLValue.text = "[623223]推荐战力：[-][ef1e02]" + _levelData.RecommendedFighting.ToString() + "[-]";
        }

        // The panels refresh only after _levelId, _levelData and _appointCharacters are set above.
        LevelReadyLeftPanel.UpdateUI(_levelId);
        LevelReadyBottomPanel.Init(this);
        UpdatePLayerData();
    }

    public void Invoke_Go()
    {
        // Battle needs at least one card in the lineup; otherwise a tip is shown and nothing
        // loads.
        if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count <= 0)
        {
            HudTips.Instance.PlayTip("请至少选择一名侠客出战");
            return;
        }
        // The level id goes to ConfigManager.TestLevel, and the room state is cleared before the
        // Test scene loads in single test mode.
        ConfigManager.Instance.TestLevel = _levelId;
        ProxyRoom.Instance.RoomState = null;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true);
    }

    public void CloseHud()
    {
        // With the change-member HUD open, only that HUD closes. This view's left and bottom
        // panels come back, and the character panel returns its cards to the pool and is hidden.
        // Otherwise this HUD itself closes.
        HudChangeMember hudChangeMember = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (hudChangeMember != null)
        {
            HudManager.Instance.CloseHud(hudChangeMember.HudType, false, null);
            LevelReadyLeftPanel.gameObject.SetActive(true);
            if (BattleReadyCharPanel != null)
            {
                BattleReadyCharPanel.ReturnCardsToPool();
                BattleReadyCharPanel.gameObject.SetActive(false);
            }

            LevelReadyBottomPanel.gameObject.SetActive(true);
        }
        else
        {
            HudManager.Instance.CloseHud(HudType, false, null);
        }
    }

    public void OpenBattleReadyRightPanel()
    {
        Dictionary<int, CardInfo> selectCards = new Dictionary<int, CardInfo>();
        // With appointed characters the change HUD gets an empty dictionary; otherwise it gets the
        // user's sorted cards.
        if (_appointCharacters == null || _appointCharacters.Count <= 0)
        {
            selectCards = ProxyUser.Instance.SortLevelCardInfos();
        }

        HudChangeMember hudChangeMember = HudManager.Instance.OpenHud(HudType.HudChangeMember) as HudChangeMember;
        hudChangeMember.SetData(selectCards);

        if (hudChangeMember != null)
        {
            // With formerHud set to None, a later Invoke_Close reopens no recorded previous HUD
            // before opening the level-type HUD.
            HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
        }

        CharTrans(false);
    }

    public void CharTrans(bool bigger = true)
    {
        // True restores the full ready view: left and bottom panels shown, the heroes root played
        // with true, and go-to-battle buttons visible. False hides all of these for the
        // change-member view.
        if (bigger)
        {
            LevelReadyLeftPanel.gameObject.SetActive(true);
            LevelReadyBottomPanel.gameObject.SetActive(true);
            if (BattleReadyCharPanel != null)
            {
                BattleReadyCharPanel.PlayHeroesRoot(true);
                BattleReadyCharPanel.SetAllGoToBtnDisplay(true);
            }
        }
        else
        {
            LevelReadyLeftPanel.gameObject.SetActive(false);
            LevelReadyBottomPanel.gameObject.SetActive(false);
            if (BattleReadyCharPanel != null)
            {
                BattleReadyCharPanel.PlayHeroesRoot(false);
                BattleReadyCharPanel.SetAllGoToBtnDisplay(false);
            }
        }
    }

    public void OnReqChangeGoToBattle(bool goToBattle, byte characterId)
    {
        // Appointed lineups can't be edited, so any request is refused with an error sound and a
        // tip.
        if (_appointCharacters != null && _appointCharacters.Count > 0)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath);
            HudTips.Instance.PlayTip("特定角色出战,无法修改");
            return;
        }
        // Only adding is capped here. With limit 3 and 3 battle cards, a go-to-battle request is
        // refused, while removal requests pass this check.
        if (goToBattle && ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count >= _levelData.LevelPersonLimit)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath);
            HudTips.Instance.PlayTip("出战人数已达上限");
            return;
        }
        ProxyUser.Instance.ReqGoToBattle(goToBattle, characterId);
    }

    public void OnChangeBattleCards()
    {
        // Battle markers are redrawn, and the change sound plays, only when the panel exists.
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.UpdateHeroCardGoToBattle();
            AudioManager.PlaySound(AudioManager.ChangePlayerPath);
        }
    }

    public override void End()
    {
        base.End();
        // Ending this HUD also closes an open change-member HUD.
        HudChangeMember hudChangeMember = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (hudChangeMember != null)
        {
            HudManager.Instance.CloseHud(HudType.HudChangeMember, false, null);
        }
    }
}
