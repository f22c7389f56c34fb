/*
 * Shows a team of hero cards in the CardsRoot slots and tweens HerosRoot between a start and an
 * end transform. Init or SetData fills _cardInfos, and UpdateUI then pushes entry i into slot i.
 * That list must hold at least CardsRoot.Length entries. SetAnimData places HerosRoot at its start
 * transform, and PlayHeroesRoot tweens it from there.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleReadyCharPanel : MonoBehaviour
{
    public HeroCard[] CardsRoot;
    public GameObject HerosRoot;
    private List<CardInfo> _cardInfos;
    private bool _needGoToBattleBtn;

    public Vector3 HeroesRootEndPos = new Vector3(-150, -25, 0);
    public Vector3 HeroesRootEndScale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 HeroesRootStartPos = new Vector3(-150, -25, 0);
    public Vector3 HeroesRootStartScale = new Vector3(0.8f, 0.8f, 0.8f);

    public void Init(List<CardInfo> cardInfos, bool needBattleBtn = false)
    {
        _cardInfos = cardInfos;
        _needGoToBattleBtn = needBattleBtn;

        // Every card has its go-to button flag set to true here, whatever needBattleBtn says;
        // SetAllGoToBtnDisplay changes it later.
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            CardsRoot[i].SetGoToBtnActive = true;
            CardsRoot[i].Init();
        }

        UpdateUI();
    }

    public void SetAnimData(Vector3 HeroesRootEndPos, Vector3 HeroesRootEndScale, Vector3 HeroesRootStartPos, Vector3 HeroesRootStartScale)
    {
        this.HeroesRootEndPos = HeroesRootEndPos;
        this.HeroesRootEndScale = HeroesRootEndScale;
        this.HeroesRootStartPos = HeroesRootStartPos;
        this.HeroesRootStartScale = HeroesRootStartScale;

        // The start transform is applied at once, so the next PlayHeroesRoot tween begins from it
        // and not from wherever the root was.
        HerosRoot.transform.localPosition = this.HeroesRootStartPos;
        HerosRoot.transform.localScale = this.HeroesRootStartScale;
    }

    public void SetData(Dictionary<int, CardInfo> selectCardInfos)
    {
        _cardInfos = new List<CardInfo>();

        // Slots are keyed 1 to 3 in the dictionary. A missing key gets an empty CardInfo so later
        // cards keep their positions: {1: A, 3: C} becomes [A, empty, C].
        for (int i = 0; i < 3; i++)
        {
            if (selectCardInfos.ContainsKey(i + 1))
            {
                _cardInfos.Add(selectCardInfos[i + 1]);
            }
            else
            {
                _cardInfos.Add(new CardInfo());
            }
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            // Each card gets a distinct third argument, 32 plus its index, so slots 0, 1 and 2
            // pass 32, 33 and 34.
            CardsRoot[i].UpdateUI(_cardInfos[i], _needGoToBattleBtn,32+i);
        }
    }

    public void ReturnCardsToPool()
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            // Each card's sprites go back to the "Characters" layer with value 12 before the card
            // returns to the pool.
            CardsRoot[i].ChangeSpriteRenderLayer("Characters", 12);
            CardsRoot[i].ReturnCardToPool();
        }
    }

    /// <summary>
    /// Position and scale tween together over 0.2 s with linear easing. With mirror set, the root
    /// heads back to the start transform; otherwise it heads to the end transform.
    /// </summary>
    public void PlayHeroesRoot(bool mirror = false)
    {
        if (mirror)
        {
            HerosRoot.transform.DOLocalMove(HeroesRootStartPos, 0.2f).SetEase(Ease.Linear);
            HerosRoot.transform.DOScale(HeroesRootStartScale, 0.2f).SetEase(Ease.Linear);
        }
        else
        {
            HerosRoot.transform.DOLocalMove(HeroesRootEndPos, 0.2f).SetEase(Ease.Linear);
            HerosRoot.transform.DOScale(HeroesRootEndScale, 0.2f).SetEase(Ease.Linear);
        }
    }

    public void UpdateHeroCardGoToBattle()
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            CardsRoot[i].UpdateBattleCase();
        }
    }

    public void SetAllGoToBtnDisplay(bool active)
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            // The flag alone changes nothing on screen, so UpdateBattleCase runs straight after it
            // for each card.
            CardsRoot[i].SetGoToBtnActive = active;
            CardsRoot[i].UpdateBattleCase();
        }
    }
}
