/*
 * Drives the integral-match screen and its rank, right and bottom subpanels. Init1 registers the
 * award listener once and sends the batched web requests. Init wires up the subpanels, shows any
 * pending fight rewards, and schedules a rank-change check 0.4 s later. Awards that arrive by
 * broadcast pile up in _rewards and are shown through DuanWeiTipPanel. The change-member flow
 * swaps the content for BattleReadyCharPanel and restores it on success or close.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudIntegralMatch : HudBase {

	public DuanWeiTipPanel DuanWeiTipPanel;
	public IntegralRightPanel m_IntegralRightPanel;
	public IntegralBottomPanel m_IntegralBottomPanel;
	public IntegralRank m_IntegralRank;
	public BattleReadyCharPanel BattleReadyCharPanel;
	public GameObject ContentRoot;

	public override void Init1() {
		base.Init1();
		// The flag stops the HUD_Awards listener from being added twice when Init1 runs again.
		// ReleaseListener resets the flag, so the next Init1 adds it again.
		if (!_addListenerHandleAwards) {
			Broadcast.BroadcastMsg.Instance.AddListener<List<NewItemStruct>, AwardTipStruct>(MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
			_addListenerHandleAwards = true;
		}
		ReqWeb();
	}

	public override void Init() {
		base.Init();
		m_IntegralRank.Init(this);
		m_IntegralBottomPanel.Init(this);
		m_IntegralRightPanel.Init(this);
		UpdateUserData();
		// Clearing here means awards from an earlier opening never show up in this session's tip
		// panel.
		_rewards.Clear();
		ContentRoot.gameObject.SetActive(true);
		m_IntegralRightPanel.gameObject.SetActive(true);
		m_IntegralRank.gameObject.SetActive(true);
		if (BattleReadyCharPanel != null) {
			BattleReadyCharPanel.gameObject.SetActive(false);
		}	
		ProxyUser.Instance.ReqAttackDefenceHealth(true, true);
		// Cancelling first means repeated Init calls leave only one pending
		// HandleHudChangeDuanWei.
		CancelInvoke("HandleHudChangeDuanWei");
		Invoke("HandleHudChangeDuanWei", 0.4f);
		// Pending fight rewards are shown once, then nulled below so a later Init does not show
		// them again.
		if (GameRunningData.Instance.FightRewards != null && GameRunningData.Instance.FightRewards.Count > 0) {
			HudFightRewardPop panel = HudManager.Instance.OpenHud(HudType.HudFightRewardPop, true, null, true) as HudFightRewardPop;
			if (panel != null) {
				panel.OpenMultiplyAwardsPanel(GameRunningData.Instance.FightRewards, 0);
			}
		} 
		GameRunningData.Instance.FightRewards = null;	
    }

	public override void ReqWeb() {
		base.ReqWeb();
		// Each request is queued with AddReq, and HttpRequest sends the whole batch at the end.
		ReqGetIntegralData reqOpenData = new ReqGetIntegralData();
		AddReq(reqOpenData);
		ReqGetUserIntegralData reqUserIntegralData = new ReqGetUserIntegralData();
		reqUserIntegralData.DeviceId = Common.GetReallyDeviceId();
		AddReq(reqUserIntegralData);
		ReqIntegralRankAward reqIntegralRankAward = new ReqIntegralRankAward();
		AddReq(reqIntegralRankAward);
		// ReqEquipChangeFashion can return null, so its request is queued only when there is one.
		ReqWebBase req = ProxyUser.Instance.ReqEquipChangeFashion(false, ItemType.Weapon);
		if (req != null) AddReq(req);
		HttpRequest();
	}

	/// <summary>
	/// Compares the point total stored from the last visit with the current one. If a stored 1200
	/// and a current 1350 map to INTEGRAL paragraphs with different Ids, HudDuanWeiChange opens
	/// with old then new. On the first visit the stored value is -1, so no popup opens. The current
	/// point is saved in every case that passes the first null check.
	/// </summary>
	private void HandleHudChangeDuanWei() {
		if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null) return;
		int point = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.INTEGRAL_POINT.ToString(), -1);
		if (point != -1 && ProxyUser.Instance.RecGetUserIntegralData != null) {
			ParagraphData newData = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, ProxyUser.Instance.RecGetUserIntegralData.info.point);
			ParagraphData oldData = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, point);
			if (newData.Id != oldData.Id) {
				HudDuanWeiChange change = HudManager.Instance.OpenHud(HudType.HudDuanWeiChange) as HudDuanWeiChange;
				if (change != null) {
					change.ChangeDuanWei(oldData, newData, false);
				}
			}
		}
		PlayerPrefsUtil.SetInt(PlayerPrefsEnum.INTEGRAL_POINT.ToString(), ProxyUser.Instance.RecGetUserIntegralData.info.point);
	}
	public override void End() {
		// Does nothing if the hud was never initialised. Outside the Level scene it stops after
		// base.End, so the rank resources and the change-member hud are left alone.
		if (!_init) return;
		base.End();
		if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Level.ToString()) {
			return;
		}
		m_IntegralRank.ReturnResource();
		HudChangeMember hudChangeMember = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
		if (hudChangeMember != null) {
			HudManager.Instance.CloseHud(hudChangeMember.HudType, false,null);
		}
    }

	public override void AddListener() {
		base.AddListener();
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.INTEGRALRANK_UPDATA.ToString(), UpdateRankUI);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateUserData);
		// CHANGE_MEMBER_SUCCESS has two handlers: this one restores the layout, and the one added
		// below refreshes the right panel.
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
		Broadcast.BroadcastMsg.Instance.AddListener<Dictionary<int,CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
		Broadcast.BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnRecChangeMemberSucess);
		m_IntegralBottomPanel.AddListener();
	}

	public override void ReleaseListener() {
		base.ReleaseListener();
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.INTEGRALRANK_UPDATA.ToString(), UpdateRankUI);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateUserData);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<Dictionary<int,CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
		// Released only if Init1 added it. The flag is cleared so the next Init1 registers it
		// again.
		if (_addListenerHandleAwards) {
			Broadcast.BroadcastMsg.Instance.ReleaseListener<List<NewItemStruct>, AwardTipStruct>(MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
			_addListenerHandleAwards = false;
		}
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnRecChangeMemberSucess);
        m_IntegralBottomPanel.ReleaseListener();
	}
	private bool _addListenerHandleAwards = false;

	/// <summary>
	/// Accumulates across HUD_Awards messages until the next Init. Each message reopens the tip
	/// panel with the whole list: a message with 2 items and then one with 3 shows 5.
	/// </summary>
	private List<NewItemStruct> _rewards = new List<NewItemStruct>();
	public void OnHandleAwards(List<NewItemStruct> datas, AwardTipStruct tipShow) {
		_rewards.AddRange(datas);
		DuanWeiTipPanel.OpenPanel(_rewards, tipShow);
	}

	public void UpdateRankUI() {
		m_IntegralRank.UpdateUI();
	}

	public void UpdateUserData() {
		if (ProxyUser.Instance.RecGetUserIntegralData != null) {
			m_IntegralRightPanel.UpdateUI();
			m_IntegralBottomPanel.UpdateUI();
		}
	}

	public override void Invoke_Close() {
		// While the change-member hud is open, the first close press only closes it and restores
		// the normal layout. The hud itself closes on a later press.
		HudChangeMember hudChangeMember = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
		if (hudChangeMember != null) {
			HudManager.Instance.CloseHud(hudChangeMember.HudType,false,null);
			ContentRoot.gameObject.SetActive(true);
			m_IntegralRightPanel.gameObject.SetActive(true);
			BattleReadyCharPanel.ReturnCardsToPool();
			BattleReadyCharPanel.gameObject.SetActive(false);
			m_IntegralRank.gameObject.SetActive(true);
		} else {
			base.Invoke_Close();
		}
	}

	public void Invoke_ChangeMember() {
		HudChangeMember hudChangeMember = HudManager.Instance.OpenHud(HudType.HudChangeMember) as HudChangeMember;
		hudChangeMember.SetData(ProxyUser.Instance.SortJiFenShaiCardInfos(), true);
		if (hudChangeMember != null) {
			HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
		}
		// The panel is loaded from the Hud/Other prefab on first use, placed under Root at zero
		// position and unit scale, and reused after that.
		if (this.BattleReadyCharPanel == null) {
			GameObject go = GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/Other/BattleReadyCharPanel", 0) as GameObject;
			this.BattleReadyCharPanel = (Instantiate(go) as GameObject).GetComponent<BattleReadyCharPanel>();
			this.BattleReadyCharPanel.transform.parent = this.Root.transform;
			this.BattleReadyCharPanel.transform.localPosition = Vector3.zero;
			this.BattleReadyCharPanel.transform.localScale = Vector3.one;
		}
		this.BattleReadyCharPanel.gameObject.SetActive(true);
		this.BattleReadyCharPanel.PlayHeroesRoot(false);
		List<CardInfo> cardInfos = new List<CardInfo>();
		// The three current lineup cards from the latest integral data fill the panel.
		cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card1);
		cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card2);
		cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card3);
		this.BattleReadyCharPanel.Init(cardInfos, false);
		this.BattleReadyCharPanel.SetAnimData(new Vector3(-150, -25, 0), new Vector3(0.8f, 0.8f, 0.8f), new Vector3(-150, -25, 0), new Vector3(1, 1, 1));
		// The normal content is hidden while the lineup panel is shown. OnChangeMemberSuccess and
		// Invoke_Close turn it back on.
		ContentRoot.gameObject.SetActive(false);
		m_IntegralRightPanel.gameObject.SetActive(false);
		m_IntegralRank.gameObject.SetActive(false);
	}

	/// <summary>
	/// Mirrors the restore branch of Invoke_Close, but closes HudChangeMember without checking that
	/// it is open.
	/// </summary>
	private void OnChangeMemberSuccess() {
		HudManager.Instance.CloseHud(HudType.HudChangeMember,false,null);
		ContentRoot.gameObject.SetActive(true);
		m_IntegralRightPanel.gameObject.SetActive(true);
		BattleReadyCharPanel.ReturnCardsToPool();
		BattleReadyCharPanel.gameObject.SetActive(false);
		m_IntegralRank.gameObject.SetActive(true);
	}

	private void OnSetChangeMember(Dictionary<int, CardInfo> selectCardInfos) {
		if (BattleReadyCharPanel != null) {
			BattleReadyCharPanel.SetData(selectCardInfos);
		}
	}

	/// <summary>
	/// Expects at least three cards. The first three are sent as the new lineup, and a shorter list
	/// throws.
	/// </summary>
	public void	OnReqChangeMember(List<CardInfo> cardInfos) {
		ProxyUser.Instance.ReqJiFenShaiChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
	}

	public override void DoTweenOpenCallback() {
		base.DoTweenOpenCallback();
	}

    private void OnRecChangeMemberSucess()
    {
        m_IntegralRightPanel.UpdateUI();
    }

	public void Invoke_Fight() {
		if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null) return;
		// With no challenges left, the buy prompt opens with Invoke_Fight as its callback, so the
		// fight attempt runs again after a purchase.
		if (ProxyUser.Instance.RecGetUserIntegralData.info.dc <= 0) {
			HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true, null, true) as HudBuyTips;
			tips.SetData(VipRefreshType.JiFenShaiChallengeCount, string.Empty, null, new Callback(Invoke_Fight));
			return;
		}
		HudManager.Instance.OpenHud(HudType.HudSelectOpponent);
		// Records this hud's type as the place to return to after the battle.
		GameRunningData.Instance.BattleToMainHud = HudType;
    }
}
