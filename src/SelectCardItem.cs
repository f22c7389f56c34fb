using UnityEngine;

/// <summary>
/// One card of the member pickers (HudChangeMember, HudLevelChangeMember). index is the team
/// slot the card sits in (0: not picked); a click picks the card, or gives its slot back.
/// </summary>
public class SelectCardItem : MonoBehaviour
{
    public Card CardItem;
    public UILabel IndexLbl;

    private HudChangeMemberBase _hud;
    private CardInfo _cardInfo;
    private int _index;

    public void Init(HudChangeMemberBase hud)
    {
        _hud = hud;
        CardItem.Callback = OnClickCard;
    }

    public void UpdateUI(CardInfo cardInfo, int index = 0)
    {
        _cardInfo = cardInfo;
        _index = index;
        if (IndexLbl != null)
        {
            IndexLbl.text = index > 0 && cardInfo != null ? index.ToString() : string.Empty;
        }
        if (cardInfo == null || cardInfo.CardId == 0)
        {
            CardItem.gameObject.SetActive(false);
            return;
        }
        CardItem.gameObject.SetActive(true);
        CardItem.Init(DataManager.CharacterData.GetObject(cardInfo.CardId), cardInfo.CardStar, cardInfo.WeaponId, cardInfo.SkinId);
        CardItem.SelectFx.SetActive(index > 0);
    }

    private void OnClickCard()
    {
        if (_hud == null || _cardInfo == null)
        {
            return;
        }
        if (_index > 0)
        {
            _hud.AddCanSelectIndex(_index);
        }
        else
        {
            _hud.SelectItem(_cardInfo);
        }
    }
}
