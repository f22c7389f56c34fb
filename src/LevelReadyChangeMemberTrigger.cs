/*
 * Opens the change-member HUD focused on one card. Init stores the card id, and a click with a
 * non-zero id builds that card's info from the user's cards and passes it to the HUD under key 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelReadyChangeMemberTrigger : MonoBehaviour
{
    public BoxCollider2D BoxCollider2D;
    public UIEventTrigger EventTrigger;

    private byte _cardId;

    public void Init(byte cardId)
    {
        _cardId = cardId;
    }

    public void Invoke_Click()
    {
        Debug.LogError("Invoke_Click");
        // A zero id means no card, so the click does nothing.
        if (_cardId == 0)
        {
            return;
        }
        HudChangeMember hud = HudManager.Instance.OpenHud(HudType.HudChangeMember) as HudChangeMember;
        hud.ClearPanelEffect();
        hud.UpdateAutoMaskDisplay(true);
        hud.DoTween(false);
        Dictionary<int, CardInfo> cards = new Dictionary<int, CardInfo>();
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = _cardId;
        cardInfo.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardId];
        cards.Add(1, cardInfo);
        hud.SetData(cards, true);
    }

}
