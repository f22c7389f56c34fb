/*
 * Builds the lover display for one lover id and animates it. The hero cards shown depend on the
 * player's happiness stage, capped by the server BeautyClothes switch and replaced by a preset
 * stage while the lover is locked. The resulting Lover components are linked as mutual partners.
 * The panel also runs a speech bubble and a finger guide that steps through the touchable parts.
 * Init must come before SetData, and Update depends on _character being captured in the first
 * UpdateUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoverPanel : MonoBehaviour
{
    private HudLove _manager;
    public List<HeroCard> Heros;
    int _loveId;
    LoveData _loveData;
    public ParticleSystem DingQingFx;
    public GameObject MaskCloth;
    public List<PanelEffect> BubbleEffects;
    public Animator BubbleAnim;
    public UILabel LoverDialog;
    public GameObject BigHeart;
    public PanelEffect HeartShow;
    /// <summary>
    /// Only the first UpdateUI after Init fades the cards in and captures _character.
    /// </summary>
    private bool _firstUpdateUI = true;

    CharacterBase _character;

    public void Init(HudLove manager)
    {
        _manager = manager;
        _firstUpdateUI = true;
        BubbleAnim.enabled = false;
        for (int i = 0; i < Heros.Count; i++)
            Heros[i].Init();
        DingQingFx.gameObject.SetActive(false);
        BigHeart.SetActive(true);
        // BigHeart is shown for the opening effect, and HeartShowAnimCallback hides it again when
        // the effect ends.
        HeartShow.Do(0.2f, false, HeartShowAnimCallback);
    }

    public void SetData(int loveId)
    {
        _loveId = loveId;
        UpdateUI();
        InitFinger();
        // The order matters: UpdateUI loads _loveData, which both InitFinger and PlayBubble read.
        PlayBubble();
    }

    public void UpdateUI()
    {
        int happiness = ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_loveId].Happiness;
        HappinessData happinessData = DataManager.GetHappinessData(_loveId, happiness);
        _loveData = DataManager.LoveData.GetObject(_loveId);

        // Lovers is a ';'-separated list of card ids for the current happiness stage.
        int[] lovers = Util.GetIntArrayFromString(happinessData.Lovers, ';');
        // The stage is capped at the BeautyClothes switch. For example, a player at stage 3 with
        // the switch at 2 gets the stage 2 cards. If no row exists for the capped stage, the
        // uncapped list is kept.
        if ((int)happinessData.HappinessType > ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes)
        {
            HappinessData data = DataManager.GetHappinessDataByHappinessType(_loveId, (HappinessType)ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes);
            if (data != null)
            {
                lovers = Util.GetIntArrayFromString(data.Lovers, ';');
            }
        }
        // While the lover is locked, the cards come from its LockShowHappiness stage instead. This
        // is capped the same way, and a cap of 0 becomes Calm.
        if (ShowMaskCloth())
        {
            HappinessType showType = _loveData.LockShowHappiness;
            if ((int)showType > ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes)
            {
                showType = (HappinessType)ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes;

                if ((int)showType == 0)
                    showType = HappinessType.Calm;
            }
            HappinessData data = DataManager.GetHappinessDataByHappinessType(_loveId, showType);
            if (data != null)
            {
                lovers = Util.GetIntArrayFromString(data.Lovers, ';');
            }
        }

        // upIndex always equals i inside this branch, because shown cards fill the first slots.
        // The scale and fade therefore apply to the card just updated.
        int upIndex = 0;
        for (int i = 0; i < Heros.Count; i++)
        {
            if (i < lovers.Length)
            {
                CardInfo cardInfo = new CardInfo();
                cardInfo.CardId = (byte)lovers[i];
                Heros[i].UpdateUI(cardInfo, false, 32);
                // One card is shown at full scale and two at 0.85. With three or more cards the
                // scale is left unchanged.
                if (lovers.Length == 1)
                    Heros[upIndex].transform.localScale = Vector3.one;
                else if (lovers.Length == 2)
                    Heros[upIndex].transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);

                if (_firstUpdateUI)
                {
                    Heros[upIndex].card.AnimaCtrl.ShowColor(0.8f, 1, new Color(1, 1, 1, 0f), Color.white, 0f);
                    // _character ends up as the last card shown, and Update polls it for the Stand
                    // state.
                    _character = Heros[upIndex].card;
                }
                upIndex += 1;
            }
            else
            {
                // Slots beyond the list return their cards to the pool.
                Heros[i].ReturnCardToPool();
            }
        }

        List<Lover> partners = new List<Lover>();
        for (int i = 0; i < Heros.Count; i++)
        {
            if (Heros[i].card != null)
            {
                Lover she = Heros[i].card.GetComponent<Lover>();
                if (she != null)
                    partners.Add(she);
            }
        }

        // Each Lover is initialised with the others only. For example, cards A, B and C give A the
        // partners B and C.
        for (int i = 0; i < partners.Count; i++)
        {
            List<Lover> otherPartners = new List<Lover>();
            for (int j = 0; j < partners.Count; j++)
            {
                if (partners[i] != partners[j])
                {
                    otherPartners.Add(partners[j]);
                }
            }
            partners[i].Init(_manager, otherPartners, _loveData);
        }

        // MaskCloth follows the same locked test that chose the cards.
        MaskCloth.SetActive(ShowMaskCloth());

        _firstUpdateUI = false;
    }

    /// <summary>
    /// Fades active cards out, reversing the fade-in done by the first UpdateUI.
    /// </summary>
    public void OnCloseHud()
    {
        for (int i = 0; i < Heros.Count; i++)
        {
            if (Heros[i].card != null && Heros[i].card.gameObject.activeSelf)
                Heros[i].card.AnimaCtrl.ShowColor(0.8f, 1, Color.white, new Color(1, 1, 1, 0f), 0f);
        }
    }
    public void PlayHeroUpFx()
    {
        DingQingFx.gameObject.SetActive(true);
        DingQingFx.Clear();
        DingQingFx.Play(true);
    }

    /// <summary>
    /// Returns true while the love system is locked or this lover is not unlocked. It reads
    /// _loveData, so it is valid only after UpdateUI.
    /// </summary>
    public bool ShowMaskCloth()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            return true;
        }
        if (!Common.UnlockLover(_loveData.Id))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The bubble animator stays off until the bubble effect completes, and then
    /// PanelEffectComplete turns it back on. Ids other than 1 to 3 keep the previous dialog text.
    /// </summary>
    public void PlayBubble()
    {
        BubbleAnim.enabled = false;
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            LoverDialog.text = "通过第6关就能一起双修噢";
        }
        else
        {
            if (_loveData.Id == 1)
            {
                LoverDialog.text = "走开！谁是你媳妇儿？";
            }
            if (_loveData.Id == 2)
            {
                LoverDialog.text = "过儿，是你吗？";
            }
            if (_loveData.Id == 3)
            {
                LoverDialog.text = "我们俩姐妹伺候你怎么样？";
            }
        }
        BubbleEffects[0].Do(1.0f, false, PanelEffectComplete);
    }
    public void PanelEffectComplete()
    {
        BubbleAnim.enabled = true;
    }

    public void HeartShowAnimCallback()
    {
        BigHeart.SetActive(false);
    }

    /// <summary>
    /// Each card is detached and its scale reset to one before pooling, which undoes the 0.85 scale
    /// from UpdateUI.
    /// </summary>
    public void ReturnCardToPool()
    {
        for (int i = 0; i < Heros.Count; i++)
        {
            if (Heros[i] != null)
            {
                if (Heros[i].card != null)
                {
                    Heros[i].card.transform.localScale = Vector3.one;
                    Heros[i].card.transform.parent = null;
                }
                Heros[i].ReturnCardToPool();
            }
        }
    }

    /// <summary>
    /// One position per touchable part, indexed by _LoverParterTypeIndex - 1.
    /// </summary>
    Vector3[] _fingerPoss = new Vector3[]{new Vector3(-10,135,0),
    new Vector3(-10,40,0),
    new Vector3(-10,-40,0)};
    public GameObject FingerGuide;
    private float _fingerTiming = 0f;
    bool _unLockLoverSys;
    bool _needShowFinger;
    private bool _stopFingerGuide;
    /// <summary>
    /// One-based step of the finger guide; 3 is the last position.
    /// </summary>
    private int _LoverParterTypeIndex = 0;

    /// <summary>
    /// The guide appears only for lover 1. The locked branch starts the steps at 1, while the
    /// unlocked branch keeps the step from before.
    /// </summary>
    public void InitFinger()
    {
        _fingerTiming = 0f;

        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            _unLockLoverSys = false;
            _needShowFinger = true;
            _stopFingerGuide = true;
            _LoverParterTypeIndex = 1;
        }
        else
        {
            _unLockLoverSys = true;
            _needShowFinger = false;
        }

        if (FingerGuide != null && (_loveData.Id == 1))
        {
            FingerGuide.SetActive(true);
            _stopFingerGuide = false;
            FingerGuide.transform.localPosition = _fingerPoss[0];
        }
        else
        {
            FingerGuide.SetActive(false);
        }
    }
    /// <summary>
    /// Runs until the guide stops. While the system is locked, leaving Stand hides the guide and
    /// resets the timer, and returning to Stand shows it again. For example, from step 1 at
    /// position 0, each 5 seconds without a click moves to position 1, then 2, and the next 5
    /// seconds stop the guide.
    /// </summary>
    public void Update()
    {
        if (_stopFingerGuide)
            return;
        if (!_character.AnimaCtrl.Animator.GetCurrentAnimatorStateInfo(0).IsName("Stand"))
        {
            if (!_unLockLoverSys)
            {
                FingerGuide.SetActive(false);
                _fingerTiming = 0f;
                return;
            }
        }
        else
        {
            if (!_unLockLoverSys)
            {
                _needShowFinger = true;
            }
            else
            {
                _needShowFinger = false;
            }
        }

        _fingerTiming += Time.deltaTime;
        FingerGuide.SetActive(_needShowFinger);

        if (_needShowFinger && _fingerTiming > 5.0f)
        {
            if (_LoverParterTypeIndex < 3)
            {
                _LoverParterTypeIndex += 1;
                FingerGuide.transform.localPosition = _fingerPoss[_LoverParterTypeIndex - 1];
                _fingerTiming = 0f;
            }
            else
            {
                FingerGuide.SetActive(false);
                _needShowFinger = false;
                _stopFingerGuide = true;
                if (FingerGuide.activeSelf)
                {
                    FingerGuide.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Lover.ClickLover calls this. A click moves the guide on at once instead of waiting 5
    /// seconds. A click at step 3 or while the guide is hidden ends the guide.
    /// </summary>
    public void ClickLover()
    {
        if (FingerGuide == null)
            return;
        if (FingerGuide != null && FingerGuide.activeSelf&& _LoverParterTypeIndex != 3)
        {
            _LoverParterTypeIndex += 1;
            FingerGuide.transform.localPosition = _fingerPoss[_LoverParterTypeIndex - 1];
            _fingerTiming = 0f;
        }
        else
        {
            FingerGuide.SetActive(false);
            _needShowFinger = false;
            _stopFingerGuide = true;
        }
    }
}
