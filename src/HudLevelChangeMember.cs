/*
 * Builds one pooled selection slot per owned card, fills the slots from the login user's card
 * dictionary, and tracks a single selected card. Init must run before SetData, because slots are
 * created only there and UpdateHaveCards walks only the slots that exist. Selecting a card through
 * SetSelectData or SelectItem redraws every slot. SetSelectData also broadcasts the choice keyed
 * at 1, and Invoke_ReqMembers broadcasts it as a one-element request list.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;

public class HudLevelChangeMember : HudChangeMemberBase
{
    public int MaxCardNum;
    public UIGrid Grid;
    private CardInfo _selectCardInfo;
    private List<SelectCardItem> _allSelectCardItems = new List<SelectCardItem>();
    private List<CardInfo> _haveCardInfos = new List<CardInfo>();

    public override void Init()
    {
        base.Init();

        // The slot count equals the number of owned cards, so a user with 4 cards gets 4 slots.
        MaxCardNum = ProxyUser.Instance.RecLogin.UserInfo.Cards.Count;
        CreateCardItems();

        List<CardInfo> haveCardInfos = new List<CardInfo>();
        foreach (KeyValuePair<byte, int> card in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            CardInfo cardInfo = new CardInfo();
            cardInfo.CardId = card.Key;
            cardInfo.CardStar = card.Value;
            haveCardInfos.Add(cardInfo);
        }
        SetData(haveCardInfos);
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public void SetData(List<CardInfo> haveCardInfos)
    {
        _haveCardInfos = haveCardInfos;
        UpdateUI();
    }

    public void SetSelectData(CardInfo selectCardInfo)
    {
        _selectCardInfo = selectCardInfo;
        UpdateUI();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SET_CHANGE_MEMBER.ToString(), new Dictionary<int, CardInfo>() { { 1, _selectCardInfo } });
    }

    private void CreateCardItems()
    {
        // This guard keeps repeated Init calls from borrowing a second set of slots from the pool;
        // the slot count stays at its first value even if MaxCardNum changes.
        if (_allSelectCardItems != null && _allSelectCardItems.Count > 0)
        {
            return;
        }

        for (int i = 0; i < MaxCardNum; i++)
        {
            GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud.ToString() + "/Items/SelectCardItem", true);
            SelectCardItem itemGo = go.GetComponent<SelectCardItem>();
            itemGo.Init(this);
            itemGo.transform.parent = Grid.transform;
            _allSelectCardItems.Add(itemGo);
        }
        // Grid layout runs after a 0.1-second timer rather than right after the slots are
        // parented.
        GameRunningData.Instance.Timer(0.1f, Reposition);
    }

    private void UpdateUI()
    {
        UpdateHaveCards();
        UpdateSelectCards();
    }

    private void UpdateHaveCards()
    {
        for (int i = 0; i < _allSelectCardItems.Count; i++)
        {
            // Slot i shows card i only when that index exists and its id is non-zero. For example,
            // 3 slots and 2 cards leave slot 2 cleared with null.
            if (_haveCardInfos.Count - 1 >= i && _haveCardInfos[i].CardId != 0)
            {
                _allSelectCardItems[i].UpdateUI(_haveCardInfos[i], 0);
            }
            else
            {
                _allSelectCardItems[i].UpdateUI(null, 0);
            }
        }
    }

    private void UpdateSelectCards()
    {
        foreach (SelectCardItem card in _allSelectCardItems)
        {
            // Runs after UpdateHaveCards so the selected card's slot is redrawn in mode 1 over its
            // normal state; no slot is redrawn while no card is selected.
            if (_selectCardInfo != null && card.CardItem.Data != null && card.CardItem.Data.Id == _selectCardInfo.CardId)
            {
                card.UpdateUI(_selectCardInfo, 1);
            }
        }
    }

    public override void AddCanSelectIndex(int index)
    {
        base.AddCanSelectIndex(index);
    }

    public override void SelectItem(CardInfo cardInfo)
    {
        base.SelectItem(cardInfo);
        _selectCardInfo = cardInfo;
        UpdateUI();
    }

    public void Invoke_ReqMembers()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), new List<CardInfo> { _selectCardInfo });
    }

    private void Reposition()
    {
        Grid.repositionNow = true;
        Grid.Reposition();
    }

    public override void End()
    {
        // Skips the base teardown and the close broadcast when the HUD was never initialized.
        if (!_init)
        {
            return;
        }
        base.End();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString());
    }
}
