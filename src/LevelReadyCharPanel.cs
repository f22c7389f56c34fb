/*
 * Shows one character card on the level-ready screen. UpdateUI builds a CardInfo holding only the
 * card id, renders it through HeroCard, and points the change-member trigger at the same id.
 */
using UnityEngine;

public class LevelReadyCharPanel : MonoBehaviour
{
	private HudLevelReady _manager;
	public HeroCard CardRoot;
	private byte _cardId;
	public LevelReadyChangeMemberTrigger ChangeMemberTrigger;

	public void Init ()
	{
		CardRoot.Init ();
	}
	public void SetData (byte cardId)
	{
		UpdateUI (cardId);
	}
	public void UpdateUI (byte cardId)
	{
		this._cardId = cardId;
		
		CardInfo card = new CardInfo ();
		card.CardId = this._cardId;
		
		CardRoot.UpdateUI(card, false, 32, "UI", false);
		ChangeMemberTrigger.Init ( this._cardId);
	}
	public void ReturnCardsToPool()
	{
			CardRoot.ReturnCardToPool ();
	}
}
