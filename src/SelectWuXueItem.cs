/*
 * Card slot for a member-selection HUD. UpdateUI stores the card info and slot index, borrows a
 * Card from PoolManager on first use, parents it here, initialises it from CharacterData and
 * routes its click to Invoke_Select. Clicking a slot with a non-zero index hands that index back
 * to the manager through AddCanSelectIndex. A slot with index 0 passes its card info to
 * SelectItem, but only when the card has data.
 */
using UnityEngine;
using System.Collections.Generic;

/////////////////////////////
/// 卡牌信息单元
/////////////////////////////
public class SelectWuXueItem : MonoBehaviour
{
    public List<GameObject> AllIndexs;

    /// <summary>
    /// 卡牌信息
    /// </summary>
    public Card CardItem;

    /// <summary>
    /// 当前选择位置
    /// </summary>
    private int _selectIndex;

    /// <summary>
    /// 管理
    /// </summary>
    private HudChangeMemberBase _manager;

    /// <summary>
    /// 卡牌信息
    /// </summary>
    private CardInfo _cardInfo;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="manager">管理</param>
    public void Init(HudChangeMemberBase manager)
    {
        _manager = manager;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="cardInfo"></param>
    /// <param name="selectIndex"></param>
    public void UpdateUI(CardInfo cardInfo, int selectIndex)
    {
        _cardInfo = cardInfo;
        _selectIndex = selectIndex;

        CharacterData cardData = null;
        // A null info or a CardId of 0 leaves cardData null, so the card shows empty; its star
        // count is 0 when info is null.
        if (cardInfo != null && cardInfo.CardId != 0)
        {
            cardData = DataManager.CharacterData.GetObject(cardInfo.CardId);
        }

        if (CardItem == null)
        {
            // The card is borrowed only once; later UpdateUI calls reuse it and only re-parent and
            // reinitialise it.
            GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Card");
            CardItem = go.GetComponent<Card>();
        }

        CardItem.transform.parent = transform;
        CardItem.transform.localPosition = Vector3.zero;
        CardItem.transform.localScale = Vector3.one;

        if (cardInfo != null)
        {
            CardItem.Init(cardData, cardInfo.CardStar);
        }
        else
        {
            CardItem.Init(cardData, 0);
        }

        CardItem.Callback = Invoke_Select;

        UpdateSelectIndex(_selectIndex);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="selectIndex"></param>
    public void UpdateSelectIndex(int selectIndex)
    {
        for (int i = 0; i < AllIndexs.Count; i++)
        {
            // selectIndex is 1-based: 1 lights AllIndexs[0], while 0 or an out-of-range value
            // hides every marker.
            if (i == selectIndex - 1)
            {
                AllIndexs[i].SetActive(true);
            }
            else
            {
                AllIndexs[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 选择
    /// </summary>
    public void Invoke_Select()
    {
        if (_selectIndex != 0)
        {
            _manager.AddCanSelectIndex(_selectIndex);
        }
        else
        {
            if (CardItem.Data != null)
            {
                _manager.SelectItem(_cardInfo);
            }
        }
    }
}
