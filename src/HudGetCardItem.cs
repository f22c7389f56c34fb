/*
 * Shows a hero card popup. SetData looks up the hero, starts loading its small card image and sets
 * the go-to label. When loading ends, the panel appears, moving in from the bottom centre of the
 * screen and growing from zero. Invoke_WatchBigPic loads the full image and reshows it without
 * animation. Invoke_Click closes this HUD and opens the hero HUD on this hero, while End plays the
 * reverse tween and clears the texture.
 */
using UnityEngine;

using Font = UnityEngine.Font;
using DG.Tweening;

public class HudGetCardItem : HudBase
{
    public UILabel GoToBtnLbl;
    private CharacterData _characterData;
    public GameObject Panel;
    public PicWatch picwatch;
    private Texture card;
    public UIButton closebutton;
    public LoadImageController LoadImageCtrl;
    private string _cardName;
    public GameObject WatchBigPicBtn;
    public GameObject WaitingFlag;

    /// <summary>
    /// The id is cast to byte for the lookup. If no hero is found, nothing is loaded or shown.
    /// </summary>
    public void SetData(int itemId)
    {
        _characterData = DataManager.CharacterData.GetObject((byte)itemId);
        if (_characterData != null)
        {
            StartDownLoad(_characterData.ModelName);
            UpdateUI();
        }
    }


    public override void Init()
    {
        base.Init();
        // DOTween is set up with recycling on, safe mode off and only errors logged.
        DOTween.Init(true, false, LogBehaviour.ErrorsOnly);
        Panel.gameObject.SetActive(false);
        Panel.transform.localScale = Vector3.one;
        // The big picture button and waiting flag stay hidden until the small image arrives.
        WatchBigPicBtn.gameObject.SetActive(false);
        WaitingFlag.gameObject.SetActive(false);
    }


    public void UpdateUI()
    {
        // No card info or zero stars counts as not owned and picks the recruit label; otherwise
        // the star-up label is used.
        CardInfo cardInfo = ProxyUser.Instance.GetCardInfo(_characterData.Id);
        if (cardInfo == null || cardInfo.CardStar == 0)
        {
            GoToBtnLbl.text = "前往招募";
        }
        else
        {
            GoToBtnLbl.text = "前往升星";
        }
    }


    public void Invoke_Click()
    {
        // Clicks are ignored while this HUD is opening or closing.
        if (HudManager.Instance.OpeningHuds.ContainsKey(HudType) || HudManager.Instance.ClosingHuds.ContainsKey(HudType))
        {
            return;
        }

        HudManager.Instance.CloseHud(HudType, false, null);

        HudXiaKe hud = HudManager.Instance.OpenHud(HudType.HudXiaKe, true, null, true) as HudXiaKe;
        hud.SelectCardItem(_characterData.Id);
    }

    public void StartDownLoad(string cardName)
    {
        _cardName = cardName;

        // The small image uses the same path and key with _Small appended, and
        // DownLoadSmallCardFinished runs when it is loaded.
        LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _cardName + "_Small.zip", "Card", "Card_" + cardName + "_Small", TextureFormat.ETC_RGB4, false, DownLoadSmallCardFinished);
    }

    void DownLoadSmallCardFinished()
    {
        Panel.gameObject.SetActive(true);
        card = LoadImageCtrl.Texture;
        card.name = _cardName;

        // Opened with tweens, so picwatch.Init runs when the scale tween ends.
        Open();

        WatchBigPicBtn.gameObject.SetActive(true);
    }

    void DownLoadFinished()
    {
        Panel.gameObject.SetActive(true);
        card = LoadImageCtrl.Texture;
        card.name = _cardName;

        // Opened without tweens, so picwatch.Init is not called again from here.
        Open(false);

        WatchBigPicBtn.gameObject.SetActive(false);
        WaitingFlag.gameObject.SetActive(false);
    }

    public void Open(bool dotween = true)
    {
        gameObject.SetActive(true);
        picwatch.Change2DSprite(card);

        // The target is the bottom centre of the screen in world space. With From(), the panel
        // starts there and moves to its current place.
        Vector3 target = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));

        if (dotween)
        {
            Panel.transform.DOMove(target, 0.5f).From().OnComplete(InitMoveComplete);
            Panel.transform.DOScale(Vector3.zero, 0.5f).From().OnComplete(InitScaleComplete);
        }
    }

    private void InitMoveComplete()
    {
    }

    private void InitScaleComplete()
    {
        picwatch.Init();
    }

    /// <summary>
    /// Moves and shrinks the panel into the same bottom-centre point. On finish, scale is restored
    /// and position and texture are cleared, so the next show starts fresh.
    /// </summary>
    public override void End()
    {
        Vector3 target = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));

        picwatch.End();
        Panel.transform.DOMove(target, 0.5f).OnComplete(EndMoveComplete);
        Panel.transform.DOScale(Vector3.zero, 0.5f).OnComplete(EndScaleComplete);
    }

    private void EndMoveComplete()
    {
        gameObject.SetActive(false);
        picwatch.Change2DSprite(null);
        Panel.transform.localPosition = Vector3.zero;
        card = null;
        LoadImageCtrl.Texture = null;
    }

    private void EndScaleComplete()
    {
        Panel.transform.localScale = Vector3.one;
        picwatch.SetWidthAndPos();
    }

    public void Invoke_WatchBigPic()
    {
        // The button stays hidden and the waiting flag shown until DownLoadFinished swaps them
        // back.
        WatchBigPicBtn.gameObject.SetActive(false);
        WaitingFlag.gameObject.SetActive(true);
        LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip", "Card", "Card_" + _cardName, TextureFormat.ETC_RGB4, false, DownLoadFinished);
    }
}
