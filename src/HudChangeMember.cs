/*
 * Drives a team-building screen with three numbered slots (1 to 3). SetData merges the player's
 * owned cards, with star and fashion ids from ProxyUser, with every card in the card table the
 * player lacks, which get star 0. It works out which slots are free and draws one pooled item per
 * card. SelectItem fills the lowest free slot and AddCanSelectIndex frees a slot; both rebuild the
 * selection through SetSelectDataControl and SetSelectData, which redraws and broadcasts it.
 * Invoke_ReqMembers broadcasts the team ordered by slot and shows a waiting flag until a
 * change-member reply comes back.
 */
using System.Collections.Generic;
using UnityEngine;


public class HudChangeMember : HudChangeMemberBase
{
    /// <summary>
    /// Parent of every card item; it is repositioned a short delay after the items are created.
    /// </summary>
    public UIGrid Grid;

    /// <summary>
    /// QueDingFlag and WaitReqFlag are always toggled opposite each other: QueDingFlag while idle,
    /// WaitReqFlag while a team request is pending.
    /// </summary>
    public GameObject QueDingFlag;
    public GameObject WaitReqFlag;

    /// <summary>
    /// When true, Invoke_ReqMembers refuses to send unless all three slots are filled.
    /// </summary>
    private bool _forceFull;

    /// <summary>
    /// Keyed by card id; filled only by the first CreateCardItems call and reused by every later
    /// SetData.
    /// </summary>
    private Dictionary<int, SelectCardItem> _allSelectCardItems = new Dictionary<int, SelectCardItem>();
    /// <summary>
    /// Keyed by slot number 1 to 3, holding the card placed in that slot.
    /// </summary>
    private Dictionary<int, CardInfo> _selectCardInfos = new Dictionary<int, CardInfo>();
    /// <summary>
    /// Keyed by card id; every card the screen can show, owned or not.
    /// </summary>
    private Dictionary<int, CardInfo> _allCardInfos = new Dictionary<int, CardInfo>();

    /// <summary>
    /// Free slot numbers kept in ascending order: SelectItem takes element 0 and AddCanSelectIndex
    /// inserts in sorted position.
    /// </summary>
    private List<int> _canSelectIndexs = new List<int>();

    public Dictionary<int, CardInfo> SelectCardInfos
    {
        get { return _selectCardInfos; }
    }

    public List<int> CanSelectIndexs
    {
        get
        {
            return _canSelectIndexs;
        }
    }
    public override void Init()
    {
        base.Init();
        // Init leaves no free slots, so SetData must run before SelectItem, which reads element 0.
        _canSelectIndexs = new List<int>();

    }
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        // The failure message goes to the same handler as success, so the confirm flag comes back
        // either way.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_FAILED.ToString(), OnChangeMemberSuccess);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_FAILED.ToString(), OnChangeMemberSuccess);
    }
    public void SetData(Dictionary<int, CardInfo> selectCardInfos, bool forceFull = true)
    {
        _forceFull = forceFull;
        // The caller's dictionary is stored, not copied, so a SelectItem before any rebuild adds
        // into it; SetSelectDataControl later swaps in a new dictionary.
        _selectCardInfos = selectCardInfos;
        _allCardInfos = new Dictionary<int, CardInfo>();

        ProxyUser.Instance.SortUserInfoCards();

        Dictionary<int, CardInfo> alreadyHaveCardInfos = new Dictionary<int, CardInfo>();
        //已经拥有的卡牌
        foreach (KeyValuePair<byte, int> card in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            // Owned cards take their star count from the login data and their current weapon and
            // skin ids from ProxyUser.
            CardInfo info = new CardInfo();
            info.CardId = card.Key;
            info.CardStar = card.Value;
            info.WeaponId = ProxyUser.Instance.GetCurrectFashionId(card.Key, ItemType.Weapon);
            info.SkinId = ProxyUser.Instance.GetCurrectFashionId(card.Key, ItemType.Skin);
            alreadyHaveCardInfos.Add(info.CardId, info);
            _allCardInfos.Add(info.CardId, info);
        }

        //未拥有的卡牌
        foreach (CardData card in DataManager.CardData.Objects)
        {
            // Only cards missing from the owned set are added, with star 0, which SelectItem uses
            // to refuse them.
            if (!alreadyHaveCardInfos.ContainsKey(card.ID))
            {
                CardInfo info = new CardInfo();
                info.CardId = (byte)card.ID;
                info.CardStar = 0;
                info.WeaponId = 0;
                info.SkinId = 0;
                _allCardInfos.Add(card.ID, info);
            }
        }


        //控制可选择的index
        _canSelectIndexs = new List<int>();
        // Each slot 1 to 3 not present in the selection becomes free, in ascending order; for
        // example, slots 1 and 3 filled gives a free list of [2].
        for (int i = 0; i < 3; i++)
        {
            if (!selectCardInfos.ContainsKey(i + 1))
            {
                _canSelectIndexs.Add(i + 1);
            }
        }

        UpdateUI();

        QueDingFlag.gameObject.SetActive(true);
        WaitReqFlag.gameObject.SetActive(false);
    }

    public void SetSelectData(Dictionary<int, CardInfo> selectCardInfos)
    {
        _selectCardInfos = selectCardInfos;
        UpdateUI();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SET_CHANGE_MEMBER.ToString(), _selectCardInfos);
    }



    /// <summary>
    /// Items are built only on the first call; later calls return at once and keep the existing
    /// items, and Reposition runs 0.1 seconds after building so the grid lays out items whose data
    /// is already set.
    /// </summary>
    private void CreateCardItems()
    {
        //卡牌item只会加载一次
        if (_allSelectCardItems != null && _allSelectCardItems.Count != 0) return;

        foreach (KeyValuePair<int, CardInfo> kv in _allCardInfos)
        {
            GameObject obj = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/SelectCardItem");
            SelectCardItem item = obj.GetComponent<SelectCardItem>();
            item.Init(this);
            item.transform.parent = Grid.transform;
            item.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            _allSelectCardItems.Add(kv.Key, item);
        }
        //延迟reposition是为了保证所有ui数据都已初始化
        GameRunningData.Instance.Timer(0.1f, Reposition);

        // Tags two fixed card ids with guide button ids; a missing card id only logs an error.
        AddGuideBtn(102, 430);
        AddGuideBtn(123, 431);
    }
    /// <summary>
    /// Reuses the item's GuideBtn component or adds one, then sets its id, so a second call for the
    /// same card overwrites the id.
    /// </summary>
    public void AddGuideBtn(int cardId, int guideBtnId)
    {
        if(!_allSelectCardItems.ContainsKey(cardId))
        {
            Debug.LogError("AddGuideBtn : 没有找到CardId");
            return;
        }
        GuideBtn guideBtn = _allSelectCardItems[cardId].GetComponent<GuideBtn>();

        if(guideBtn == null)
        {
            guideBtn = _allSelectCardItems[cardId].gameObject.AddComponent<GuideBtn>();
        }

        guideBtn.GuideBtnId = guideBtnId;
    }

    /// <summary>
    /// Inverts the selection into a card id to slot map so each item can learn its slot; the same
    /// card in two slots would make that map's Add throw.
    /// </summary>
    private void UpdateUI()
    {
        CreateCardItems();

        //需要按index赋值
        Dictionary<int, int> cardIdToIndex = new Dictionary<int, int>();
        foreach (KeyValuePair<int, CardInfo> kv in _selectCardInfos)
        {
            cardIdToIndex.Add(kv.Value.CardId, kv.Key);
        }

        foreach (KeyValuePair<int, SelectCardItem> card in _allSelectCardItems)
        {
            //获取index
            if (cardIdToIndex.ContainsKey(card.Key))
            {
                // Selected cards get their slot number and have the select effect turned on;
                // others are updated without a slot.
                card.Value.UpdateUI(_allCardInfos[card.Key], cardIdToIndex[card.Key]);
                card.Value.CardItem.SelectFx.gameObject.SetActive(true);
            }
            else
            {
                card.Value.UpdateUI(_allCardInfos[card.Key]);
            }
        }
    }

    private void UpdateHaveCards()
    {

    }


    /// <summary>
    /// Returns the slot 1 to 3 holding the card, or 0 when the card is not selected.
    /// </summary>
    public int GetSelectCardPos(int cardId)
    {
        foreach (KeyValuePair<int, CardInfo> card in _selectCardInfos)
        {
            if (card.Value.CardId == cardId)
            {
                return card.Key;
            }
        }
        return 0;
    }




    private void Reposition()
    {
        // Sets the repositionNow flag and also repositions immediately.
        Grid.repositionNow = true;
        Grid.Reposition();
    }




    /// <summary>
    /// Inserts the freed slot before the first larger one to keep the list sorted: free [1,3] plus
    /// 2 gives [1,2,3], and plus 4 appends to the end; a slot already present is not checked and is
    /// added again.
    /// </summary>
    public override void AddCanSelectIndex(int index)
    {
        base.AddCanSelectIndex(index);
        //插入index
        bool hadSet = false;
        for (int i = 0; i < _canSelectIndexs.Count; i++)
        {
            if (index < _canSelectIndexs[i])
            {
                _canSelectIndexs.Insert(i, index);
                hadSet = true;
                break;
            }
        }
        if (!hadSet)
        {
            _canSelectIndexs.Add(index);
        }

        // The rebuild drops whatever card occupied the freed slot.
        SetSelectDataControl();
    }




    /// <summary>
    /// Keeps only entries whose slot is not free, so a slot returned to the free list loses its
    /// card, then hands the new dictionary to SetSelectData to redraw and broadcast.
    /// </summary>
    private void SetSelectDataControl()
    {
        //先清除不需要的CardInfo
        Dictionary<int, CardInfo> cardInfos = new Dictionary<int, CardInfo>();
        foreach (KeyValuePair<int, CardInfo> kv in _selectCardInfos)
        {
            if (!_canSelectIndexs.Contains(kv.Key))
            {
                cardInfos.Add(kv.Key, kv.Value);
            }
        }

        SetSelectData(cardInfos);
    }

    public override void SelectItem(CardInfo cardInfo)
    {
        base.SelectItem(cardInfo);

        // The table entry is read first so the not-owned tip can show the card's name; a missing
        // entry falls back to a generic tip.
        CardData data = DataManager.CardData.GetObject((int)cardInfo.CardId);
        if (cardInfo.CardStar == 0)
        {
            if (data != null)
            {
                HudTips.Instance.PlayTip(string.Format("尚未拥有\"{0}\"", Common.GetNameByIp(data.Name)));
            }
            else
            {
                HudTips.Instance.PlayTip("尚未拥有该角色");
            }
            return;
        }

        // Three entries means every slot is used.
        if (_selectCardInfos.Count == 3)
        {
            HudTips.Instance.PlayTip("队伍阵容已满");
            return;
        }

        // Takes the lowest free slot: with free [2,3] the card goes to slot 2 and the list becomes
        // [3].
        int index = _canSelectIndexs[0];

        _canSelectIndexs.RemoveAt(0);

        _selectCardInfos.Add(index, cardInfo);

        SetSelectDataControl();
    }


    public void Invoke_ReqMembers()
    {
        // With _forceFull any free slot blocks the request; otherwise only an empty team is
        // refused below.
        if (_canSelectIndexs.Count != 0 && _forceFull)
        {
            HudTips.Instance.PlayTip("请选中侠客数量3位");
            return;
        }

        if (_selectCardInfos.Count <= 0)
        {
            HudTips.Instance.PlayTip("至少需要一位侠客!");
            return;
        }
        //返回时确保顺序为123

        List<CardInfo> cards = new List<CardInfo>();
        // The list always has three entries in slot order 1, 2, 3, and an empty slot gets a new
        // default CardInfo; for example, slots {1: A, 3: C} give [A, empty, C].
        if (_selectCardInfos.ContainsKey(1))
        {
            cards.Add(_selectCardInfos[1]);
        }
        else
        {
            CardInfo info = new CardInfo();
            cards.Add(info);
        }

        if (_selectCardInfos.ContainsKey(2))
        {
            cards.Add(_selectCardInfos[2]);
        }
        else
        {
            CardInfo info = new CardInfo();
            cards.Add(info);
        }

        if (_selectCardInfos.ContainsKey(3))
        {
            cards.Add(_selectCardInfos[3]);
        }
        else
        {
            CardInfo info = new CardInfo();
            cards.Add(info);
        }

        // The flags stay in waiting mode until a change-member success or failure message arrives.
        WaitReqFlag.gameObject.SetActive(true);
        QueDingFlag.gameObject.SetActive(false);

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), cards);
    }

    private void OnChangeMemberSuccess()
    {
        QueDingFlag.gameObject.SetActive(true);
        WaitReqFlag.gameObject.SetActive(false);
    }

    public override void End()
    {
        // When _init is false, End does nothing, so the close message is not broadcast.
        if (!_init) return;
        base.End();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString());
    }
    
}
