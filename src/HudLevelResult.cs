/*
 * Result screen shown when a level ends. OpenPanel hides every sub-panel, then opens the victory
 * or fail panel. A resource level opens HudLevelResourceResult instead. It then asks
 * HudNextLevelTip whether to show a next-level drop tip. Closing runs in stages. Close requests
 * are ignored early on, and a pending tip is shown first with _close as its callback. In the Test
 * scene _close may open a gift-bag offer once. Otherwise it closes this HUD and loads the Level
 * scene if it is not already loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudLevelResult : HudBase
{
	public LevelResultVictoryPanel LevelResultVictoryPanel;
	
	public LevelResultFailPanel LevelResultFailPanel;
	
	public HudLevelResourceResult HudLevelResourceResult;
	
	public HudNextLevelTip HudNextLevelTip;
	
	private NewLevelData _data;
	
	public NewLevelData Data
	{
		get{
			return _data;
		}
	}
	
	private bool _popGiftBag;
	
	private bool _firstPass;
	
	public bool FirstPass {
		get {
			return _firstPass;
		}
	}

	/// <summary>
	/// Sub-panels are given this manager before being closed. The tip panel is closed with init
	/// true so its callback and flag handling skip the reset path.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
	
		LevelResultVictoryPanel.Init (this);
		
		LevelResultFailPanel.Init (this);
	
		HudNextLevelTip.Init (this);
		
		LevelResultVictoryPanel.ClosePanel ();
		
		LevelResultFailPanel.ClosePanel ();
		
		HudLevelResourceResult.ClosePanel ();
		
		HudNextLevelTip.ClosePanel (true);
		
		// Resetting _timing here re-arms the guard in Invoke_Close, and clearing _popGiftBag lets
		// the gift offer appear again for the next result.
		_timing = 0;
		
		_popGiftBag = false;
	}
	
	public override void AddListener ()
	{
		base.AddListener ();
		
	}
	
	public override void ReleaseListener ()
	{
		base.ReleaseListener ();
	}


	/// <summary>
	/// passLevelStarTypes and firstPass only reach the victory panel of adventure or elite levels.
	/// firstPass is also kept for HudNextLevelTip, which reads it through FirstPass.
	/// </summary>
	public void OpenPanel (bool win, int levelId, List<LevelStarConditionType> passLevelStarTypes = null, bool firstPass = false)
	{
		// _data must be set before the tip is asked for later in this method, because
		// HudNextLevelTip reads NextLevelAwardsTip through Data.
		_data = DataManager.NewLevelData.GetObject (levelId);
		_firstPass = firstPass;
		LevelResultVictoryPanel.ClosePanel ();
		
		LevelResultFailPanel.ClosePanel ();
		
		HudLevelResourceResult.ClosePanel ();
		
		if(FightManager.Instance.CurFightMode != null)
		{
			FightManager.Instance.CurFightMode.SetCharacterSoundActive(false);
		}
		
		if (win) {
			// Only adventure, elite and resource level types open a win panel; a win in any other
			// level system type opens none.
			if (_data.LevelSystemType == LevelSystemType.AdventureLevel || _data.LevelSystemType == LevelSystemType.EliteLevel) {
			
				LevelResultVictoryPanel.OpenPanel ();
				
				LevelResultVictoryPanel.SetData (levelId, passLevelStarTypes, firstPass);
			
			} else if (_data.LevelSystemType == LevelSystemType.ResourcesLevel) {
			
				//资源本
				int rewardItemId = 0;
				
				int rewardItemNum = 0;
				
				List<LevelRewardItemData> levelTmpData = ProxyUser.Instance.LevelRewardItemDatas;
				
				// Level 1002 pays item 5 and every other resource level pays item 2. The count
				// starts from that item's drops in the current fight, if a fight mode exists.
				if (_data.Id == 1002) {
				
					rewardItemId = 5;
					
					if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.DropItems.ContainsKey (5)) {
						rewardItemNum = FightManager.Instance.CurFightMode.DropItems [5];
					}
				
				} else {
				
					rewardItemId = 2;
				
					if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.DropItems.ContainsKey (2)) {
						rewardItemNum = FightManager.Instance.CurFightMode.DropItems [2];
					}
				}

				// Matching entries from the user's level reward list are added on top. For
				// example, 30 dropped plus one entry of 20 for the same item gives 50.
				for (int levelTmpIndex = 0; levelTmpIndex < levelTmpData.Count; levelTmpIndex++) {
				
					if (levelTmpData [levelTmpIndex].ItemId == rewardItemId) {
						
						rewardItemNum += levelTmpData [levelTmpIndex].ItemNum;
					}
				}
				
				// The level id itself is cast to ResourceLevelType, which is how the EXP or coin
				// presentation is chosen.
				HudLevelResourceResult.OpenPanel (rewardItemId, rewardItemNum, (ResourceLevelType)levelId);
			}
		} else {
			LevelResultFailPanel.OpenPanel ();
		}
		
		// This flag is set for wins and losses alike, before the tip check runs.
		FightManager.Instance.CurFightMode.HasResultOver = true;
		
		//显示下一关掉落
		HudNextLevelTip.PopNextLevelDropItemTip ();
	}
	
	/// <summary>
	/// Close requests go through three gates in order: the early-timing guard, then the pending
	/// next-level tip, then _close.
	/// </summary>
	public override void Invoke_Close ()
	{
		//用于在关卡结算最初时关闭界面不生效
		if (_timing <= 2f) {
			return;
		}
		
		// The tip panel invokes _close when it is dismissed, so the real close happens only after
		// the tip.
		if (HudNextLevelTip._needShowTips) {
			HudNextLevelTip.OpenPanel (_close);
			return;
		}
		_close ();
	}
	
		/// <summary>
		/// The gift offer requires, in order: the Test scene, a non-zero PopGiftId, no offer yet
		/// shown, the bag not already bought, and the server-controlled check passing. The bag data
		/// must also give a first reward that is a character fragment for a card the user lacks.
		/// </summary>
		private void _close ()
	{
		if (Application.loadedLevelName == SceneName.Test.ToString ()) {
			if (_data.PopGiftId != 0) {
				if (!_popGiftBag) {
					if (!ProxyUser.Instance.GetHasBuyGiftBagIds ().Contains (_data.PopGiftId)) {
						//巨额消费活动开启判定
						if (Common.ServerControlBigCostCost (_data.PopGiftId)) {

							GiftBagData giftBagData = null;
							
							giftBagData = DataManager.GiftBagData.GetObject (_data.PopGiftId);
							
							if (giftBagData != null) {
								List<Vector2> rewards = Common.GetRewardItemsByStr (giftBagData.Reward);
								if (rewards != null && rewards.Count > 0) {
									// The first reward's x holds the item id; its byte cast is
									// used as the card key.
									if (Common.GetItemType ((int)rewards [0].x) == ItemType.CharacterFlagment) {
										if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey ((byte)(int)rewards [0].x)) {
											HudBuyGiftBag hudBuyGiftBag = HudManager.Instance.OpenHud (HudType.HudBuyGiftBag) as HudBuyGiftBag;
											hudBuyGiftBag.SetData (_data.PopGiftId, false, false, BuyGiftBagCallback);
											// Returning here leaves this HUD open; marking
											// _popGiftBag means the next close request skips the
											// offer and closes normally.
											_popGiftBag = true;
											return;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		base.Invoke_Close ();
		// The Level scene is loaded only when it is not already the loaded scene, both here and in
		// the gift callback.
		if (GameRunningData.Instance.GetLoadedLevelName () != SceneName.Level.ToString ()) {
			HudLoading.Instance.ApplicationLoadLevel (SceneName.Level);
		}
	}
	
	/// <summary>
	/// Runs after the gift-bag HUD finishes; it loads the Level scene but does not close this HUD
	/// itself.
	/// </summary>
	public void BuyGiftBagCallback ()
	{
		if (GameRunningData.Instance.GetLoadedLevelName () != SceneName.Level.ToString ()) {
			HudLoading.Instance.ApplicationLoadLevel (SceneName.Level);
		}
	}
}
