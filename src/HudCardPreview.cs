/*
 * Shows a card picture in a popup and hands it to PicWatch for dragging and zooming. It loads the
 * small image, or the full one when a saved PlayerPrefs entry matches its path. The panel opens
 * behind a white mask, and a color tween plays the card's voice line when it finishes. A button
 * then fetches the full image into the same PicWatch. Closing ends PicWatch's touch handling, then
 * either opens the next queued unlock popup with the stored close callback or runs that callback
 * once.
 */
using System;
using UnityEngine;

/// <summary>
/// 卡牌详细描述
/// </summary>

public class HudCardPreview : HudBase
{
	public GameObject Panel;

	public PicWatch picwatch;
	public TweenColor Tweener;

	Texture card;
	public UIButton closebutton;
	public LoadImageController LoadImageCtrl;
	string _cardName;
	public PanelEffect WhiteMaskEffect;
	System.Action _clickCloseCallback;
	/// <summary>
	/// 看大图按钮
	/// </summary>
	public GameObject WatchBigPicBtn;

	public GameObject WaitingFlag;

	public override void Init()
	{
		base.Init();

		DG.Tweening.DOTween.Init(recycleAllByDefault: true, useSafeMode: false, logBehaviour: DG.Tweening.LogBehaviour.ErrorsOnly);

		Panel.gameObject.SetActive(false);
		WatchBigPicBtn.gameObject.SetActive(false);
		WaitingFlag.gameObject.SetActive(false);
		picwatch.m_sprite.color = Color.white;
	}

	/// <summary>            
	/// 加载卡牌图片                
	/// </summary> 
	public void StartDownLoad(string cardName, System.Action clickCloseCallback = null)
	{
		// The callback is kept until Invoke_Close, which either runs it or passes it on to the
		// unlock popup.
		_clickCloseCallback = clickCloseCallback;

		_cardName = cardName;

		// 小图
		string cardPath = Common.GetResourcePath(ResourceSystemType.Card) + _cardName + "_Small.zip";
		string cardKey = "Card_" + cardName + "_Small";

		string BigCardPath = Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip";
		string BigCardKey = "Card_" + cardName;
		// A PlayerPrefs value under the full-size key that equals the full-size path is taken to
		// mean the full image is available, so it is loaded at once instead of the small one; for
		// card name X the keys are Card_X and Card_X_Small.
		if (PlayerPrefs.GetString(BigCardKey) == BigCardPath)
		{
			LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip", "Card", "Card_" + _cardName, TextureFormat.ETC_RGB4, false, DownLoadSmallCardFinished);
			WatchBigPicBtn.gameObject.SetActive(false);
			WaitingFlag.gameObject.SetActive(false);
			return;
		}

		LoadImageCtrl.LoadImage(cardPath, "Card", cardKey, TextureFormat.ETC_RGB4, false, DownLoadSmallCardFinished);

	}

	void DownLoadSmallCardFinished()
	{
		Panel.gameObject.SetActive(true);
		Debug.Log("显示小图");
		card = LoadImageCtrl.Texture;
		card.name = _cardName;

		Open();

		// The full-image button appears only once the small picture is showing.
		WatchBigPicBtn.gameObject.SetActive(true);
	}

	void DownLoadFinished()
	{
		Panel.gameObject.SetActive(true);
		Debug.Log("显示大图");
		card = LoadImageCtrl.Texture;
		card.name = _cardName;

		Open(false);
		WatchBigPicBtn.gameObject.SetActive(false);
		WaitingFlag.gameObject.SetActive(false);

	}



	/// <summary>
	/// 打开
	/// </summary>
	public void Open(bool dotween = true)
	{
		gameObject.SetActive(true);

		if (Tweener != null)
		{
			Tweener.enabled = true;
			Tweener.ResetToBeginning();
			// When the color tween finishes, the card's voice line plays.
			Tweener.AddOnFinished(PlayPeiYin);
		}

		// PicWatch stays hidden until the first white mask step completes; WhiteMaskCallback then
		// runs the second mask step and shows and reinitializes PicWatch.
		picwatch.gameObject.SetActive(false);
		picwatch.Change2DSprite(card);

		WhiteMaskEffect.Do(0f, false, WhiteMaskCallback);
	}

	public void WhiteMaskCallback()
	{
		WhiteMaskEffect.Do(0.3f, true, null);

		picwatch.gameObject.SetActive(true);
		picwatch.Init();
	}

	public void PlayPeiYin()
	{
		AudioManager.PlaySoundOnlyOne(ResourceType.Sounds + "/Heros/Dialogue/" + _cardName + "_Talk_01", 0.1f, 1f);
	}


	/// <summary>
	/// 初始化移动完成
	/// </summary>
	void InitMoveComplete()
	{
		Debug.Log("初始化移动完成");
	}

	/// <summary>
	/// 初始化放大完成
	/// </summary>
	void InitScaleComplete()
	{
		Debug.Log("初始化缩放完成");
		picwatch.Init();
	}

	/// <summary>
	/// 隐藏
	/// </summary>
	public override void End()
	{
		if (!_init)
			return;
	}

	public override void Invoke_Close()
	{
		base.Invoke_Close();

		// Ends PicWatch's touch handling so its gesture events stop once the popup closes.
		picwatch.End();

		// A queued unlock entry takes precedence: the first entry is shown and removed, and the
		// close callback goes to that popup instead of running here.
		if (ProxyUser.Instance.ShowUnlockWuGongDatas.Count > 0)
		{
			HudGetWuGong hudMessageBox = HudManager.Instance.OpenHud(HudType.HudGetWuGong) as HudGetWuGong;
			if (hudMessageBox != null)
			{
				hudMessageBox.SetData(ProxyUser.Instance.ShowUnlockWuGongDatas[0], _clickCloseCallback);
			}

			if (ProxyUser.Instance.ShowUnlockWuGongDatas.Contains(ProxyUser.Instance.ShowUnlockWuGongDatas[0]))
			{
				ProxyUser.Instance.ShowUnlockWuGongDatas.Remove(ProxyUser.Instance.ShowUnlockWuGongDatas[0]);
			}
		}
		else
         {
			if (_clickCloseCallback != null)
			{
				_clickCloseCallback();
				// Cleared so a second close does not run the callback again.
				_clickCloseCallback = null;
			}
		}
	}

	void EndMoveComplete()
	{
		Debug.Log("关闭移动结束");
		gameObject.SetActive(false);
		picwatch.Change2DSprite(null);
		card = null;
		LoadImageCtrl.Texture = null;
	}


	void EndScaleComplete()
	{
		Debug.Log("关闭缩放结束");
		picwatch.SetWidthAndPos();
	}

	/// <summary>
	/// 看大图按钮点击
	/// </summary>
	public void Invoke_WatchBigPic()
	{
		WatchBigPicBtn.gameObject.SetActive(false);
		// The waiting flag stays up until DownLoadFinished hides it.
		WaitingFlag.gameObject.SetActive(true);
		LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip", "Card", "Card_" + _cardName, TextureFormat.ETC_RGB4, false, DownLoadFinished);

	}



}
