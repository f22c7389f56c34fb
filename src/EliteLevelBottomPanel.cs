/*
 * Bottom bar of the elite-level screen. It acts on whichever level card the middle panel currently
 * has centered. Sweep and battle requests run through checks on unlock state, three-star clearance
 * and remaining attempts, and listener setup is handed on to the stamina display. Init must run
 * before any button handler, because every handler reaches the middle panel through the stored
 * manager.
 */
using System;
using UnityEngine;

public class EliteLevelBottomPanel : MonoBehaviour
{
	private HudEliteLevel _manager;

	public TiLi_Display TiLi_Display;

	public void Init(HudEliteLevel manager)
	{
		_manager = manager;
	}

	public void AddListener()
	{
		TiLi_Display.AddListener();
	}

	public void ReleaseListener()
	{
		TiLi_Display.ReleaseListener();
	}

	//扫荡
	public void Invoke_Mop()
	{
		// No level is centered yet, so there is nothing to act on.
		if (_manager.EliteLevelMiddlePanel.CurrEliteLevelItem == null)
		{
			return;
		}

		var levelData = _manager.EliteLevelMiddlePanel.CurrEliteLevelItem._data;

		//若关卡未通关且不为下一关卡时
		if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(levelData.Id) &&
			ProxyUser.Instance.GetNextLevelId(LevelSystemType.EliteLevel) != levelData.Id && !ConfigManager.Instance.UnlockAllLevel)
		{
			// Reached only for a level with no stage record that is not the next playable one,
			// unless the config unlocks every level.
			HudTips.Instance.PlayTip("前置关卡未通关");
			return;
		}
		//若关卡都没有3星通关的话
		if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(levelData.Id) || (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(levelData.Id) && ProxyUser.Instance.RecLogin.UserInfo.Stage[levelData.Id].StarConditionType.Count < 3))
		{
			// Sweeping needs a stage record with three star conditions met. A level with no record
			// also lands here, and so does a record with only 2 conditions.
			HudTips.Instance.PlayTip("关卡三星通关才能扫荡");
			return;
		}
		//当关卡没有剩余次数的时候，弹出购买界面
		if (_manager.EliteLevelMiddlePanel.CurrEliteLevelItem.LeftTimes <= 0)
		{
		    var hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
		    // Invoke_Mop is passed as the purchase callback, so after buying more attempts the
		    // whole check sequence runs again from the top.
		    hudBuyTips.SetData(VipRefreshType.EliteBattleRefresh, _manager.EliteLevelMiddlePanel.CurrEliteLevelItem._data.Id.ToString(), null, Invoke_Mop);
		    return;
		}
		// All checks have passed. The item itself opens the sweep screen, or reopens the buy
		// prompt if its attempts have run out.
		_manager.EliteLevelMiddlePanel.CurrEliteLevelItem.Invoke_Mopping();
	}

	//出征
	public void Invoke_Go()
	{
		if (_manager.EliteLevelMiddlePanel.CurrEliteLevelItem == null)
		{
			return;
		}

		var levelData = _manager.EliteLevelMiddlePanel.CurrEliteLevelItem._data;

		// No star check is done for battles. HudEliteLevel.Go applies the lock check and the
		// stamina check instead.
		_manager.Go(levelData, _manager.EliteLevelMiddlePanel.CurrEliteLevelItem.LeftTimes);
	}

	//打开布阵界面
	public void OpenBattleReadyRightPanel()
	{
		// Both panels stay hidden while the lineup screen is open. HudEliteLevel shows them again
		// when that screen is closed or a member change succeeds.
		_manager.EliteLevelMiddlePanel.gameObject.SetActive(false);
		_manager.EliteLevelBottomPanel.gameObject.SetActive(false);
		var hudChangeMember = HudManager.Instance.OpenHud(HudType.HudChangeMember, false) as HudChangeMember;
		hudChangeMember.SetData(ProxyUser.Instance.SortLevelCardInfos(), false);

		//设置从布阵返回的时候，不提供返回键
		if (hudChangeMember != null)
		{
			// This is done only when the lineup HUD was actually returned as a HudChangeMember.
			HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
		}
	}

}
