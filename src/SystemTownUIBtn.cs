/*
 * Shows a town building button as locked, under construction or unlocked. SetData reads the unlock
 * state from SystemUtil, and forces and saves an unlock when UnlockBeyongOneLevel is true.
 * UpdateUI then creates the CreatingTown overlay under TownRoot on first need and picks its state.
 * UpdateTownDisplay tints the sprites and toggles the unlock objects and animators. Init from the
 * base class must run before SetData, because _systemBtn is read throughout.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class SystemTownUIBtn : SystemUIBtnBase
{
	public List<UI2DSprite> TownSprites;
	public List<GameObject> UnlockObjs;
	public List<Animator> UnlockAnims;
	public GameObject TownRoot;
	public GameObject IconTitle;

	private CreatingTown _creatingTown;
	private bool _unlock;

	public override void SetData()
	{
		base.SetData();

		_unlock = SystemUtil.IsUnlockSystem(_systemBtn.SystemType);

		// 临时处理，将跨等级开启的功能直接解锁
		if(ProxyUser.Instance.UnlockBeyongOneLevel(_systemBtn.SystemType))
		{
			_unlock = true;
			SystemUtil.SetSystemUnlock(_systemBtn.SystemType);
		}


		UpdateUI();
	}

	/// <summary>
	/// 更新建设中的显示隐藏
	/// </summary>
	public void UpdateUI()
	{
		if (_unlock)
		{
			if (_creatingTown != null)
				_creatingTown.gameObject.SetActive(false);
		}
		else
		{
			if (_creatingTown == null)
			{
				_creatingTown = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/HudMain/CreatingTown"))).GetComponent<CreatingTown>();
				_creatingTown.transform.parent = TownRoot.transform;
				_creatingTown.transform.localScale = Vector3.one;
				_creatingTown.transform.localPosition = Vector3.zero;
				_creatingTown.gameObject.SetActive(true);
			}

			// The overlay is hidden for systems that can open while locked, but its Init below
			// still runs on the hidden object.
			if (Common.CanOpenHudWhenLock(_systemBtn.SystemType))
				_creatingTown.gameObject.SetActive(false);

			if (ProxyUser.Instance.CanUnlockSystem(_systemBtn.SystemType))
			{
				if (_systemBtn.SystemData.GuideId != 0)
				{
					HudManager.Instance.CloseNestHud(); //在开启系统武将培养的时候关闭养成界面
				}
				PlayUnlockAnim();
			}
			else
			{
				// Candidates are on-map systems without JustUnlock whose UnlockLevel is at least
				// the next adventure level id.
				int curMaxLevelId = ProxyUser.Instance.GetNextLevelId(LevelSystemType.AdventureLevel);
				List<SystemData> dataList = new List<SystemData>();
				foreach (var data in DataManager.SystemData.Objects)
				{
					if (data.JustUnlock == false && data.UnlockLevel >= curMaxLevelId && data.IsOnMap == true)
					{
						dataList.Add(data);
					}
				}

				SystemData lastData = null;

				// 排序
				for (int i = 0; i < dataList.Count; i++)
				{
					// Bubble sort by ascending UnlockLevel; equal levels keep their order, so
					// lastData is the first candidate with the lowest level.
					for (int j = 0; j < dataList.Count - 1 - i; j++)
					{
						if (dataList[j].UnlockLevel > dataList[j + 1].UnlockLevel)
						{
							SystemData tem = dataList[j + 1];
							dataList[j + 1] = dataList[j];
							dataList[j] = tem;
						}
					}
				}

				lastData = dataList.Count > 0 ? dataList[0] : null;


				// Reached level shows Creating; the nearest upcoming system shows Lock with
				// chapter-index text; later systems show Unlock and hide the title icon.
				if (_systemBtn.SystemData.UnlockLevel <= curMaxLevelId)
				{
					_creatingTown.Init(CreatingTownType.Creating);
					IconTitle.SetActive(true);
				}
				else if (_systemBtn.SystemData == lastData)
				{
					_creatingTown.Init(CreatingTownType.Lock);
					NewLevelData data = DataManager.NewLevelData.GetObject(lastData.UnlockLevel);
					_creatingTown.Text.text = data.ChapterId.ToString() + "-" + data.LevelIndex.ToString() + "解锁";
					IconTitle.SetActive(true);
				}
				else
				{
					_creatingTown.Init(CreatingTownType.Unlock);
					IconTitle.SetActive(false);
				}


			}

		}

		UpdateTownDisplay(_unlock);
	}

	/// <summary>
	/// 更新建筑的显示隐藏效果
	/// </summary>
	private void UpdateTownDisplay(bool unlock)
	{
		foreach(UI2DSprite sprite in TownSprites)
		{
			if(unlock)
				sprite.color = Color.white;
			else
				sprite.color = (Common.CanOpenHudWhenLock(_systemBtn.SystemType)) ? Color.white : Color.black;   //最小化打开的系统建筑不展示黑色
        }

		foreach(GameObject hideAfterBuildGo in UnlockObjs)
		{
			hideAfterBuildGo.SetActive(_unlock);
        }

		foreach(Animator unlockAnim in UnlockAnims)
		{
			if(unlockAnim != null)
				unlockAnim.enabled = _unlock;
        }
	}

	/// <summary>
	/// 更新并播放解锁动画
	/// </summary>
	private void PlayUnlockAnim()
	{
		if (_creatingTown != null)
			_creatingTown.gameObject.SetActive(false);

        PlayerUnlockCallback();
    }

	/// <summary>
	/// 展示解锁回调
	/// </summary>
	private void PlayerUnlockCallback()
	{
		// The saved flag makes later IsUnlockSystem calls return true, except for JustUnlock
		// systems, which ignore it.
		_unlock = true;
		SystemUtil.SetSystemUnlock(_systemBtn.SystemType);
		// 关闭建设中标记,展示建筑
		Broadcast.BroadcastMsg.Instance.Broadcast<SystemType>(GuideListenerMsg.UnlockSystem.ToString(), _systemBtn.SystemType);
	}



}
