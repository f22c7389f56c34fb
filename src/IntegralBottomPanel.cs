/*
 * Bottom bar of the integral-match screen. It shows the remaining challenge count, opens the shop
 * and the battle-report hud, and offers to buy more challenges. AddListener and ReleaseListener
 * are called by HudIntegralMatch, and a successful purchase broadcast refreshes the count.
 */
using UnityEngine;

public class IntegralBottomPanel : MonoBehaviour {
	public UILabel ChallengeCountLbl;
	private HudIntegralMatch _manager;
	public void Init(HudIntegralMatch manager) {
		_manager = manager;
    } 
	public void AddListener() {
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS.ToString(), OnBuyJiFenShaiChallengeCount);
	}

	public void ReleaseListener() {
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS.ToString(), OnBuyJiFenShaiChallengeCount);
	}

	public void UpdateUI() {
		if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null) return;
		// Shows the remaining count against the configured daily count, for example "3/5".
		ChallengeCountLbl.text = ProxyUser.Instance.RecGetUserIntegralData.info.dc.ToString() + "/" + Common.GetStaticData(StaticDataEnum.JIFENSHAI_DAILY_FIGHT_COUNT);
	}

	public void OpenIntegralShop() {
		HudManager.Instance.OpenHud(HudType.HudIntegralShop);
		// After the shop opens, the owning hud's type is stored as formerHud.
		HudMain.Instance.NestCommonPanel.formerHud = HudManager.Instance.GetHud(_manager.HudType).HudType;
	}

	public void OpenZhanBao() {
		// The previous report result is cleared, and a waiting panel is shown until the request
		// answers.
		ProxyUser.Instance.RecIntegralZhanBao = null;
		HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true);
		ReqIntegralZhanBao req = new ReqIntegralZhanBao() {
			ReqSuccessCallback = new Callback(ReqIntegralZhanBaoSuccess),
			ReqFailedCallback = ReqIntegralZhanBaoFailed
		};
		req.HttpRequest();
	}

	public void ReqIntegralZhanBaoSuccess() {
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel,false,null);
        HudManager.Instance.OpenHud(HudType.HudIntegralZhanBao);
	}

	/// <summary>
	/// A failure ends the same way as a success: the waiting panel closes and the report hud still
	/// opens.
	/// </summary>
	public void ReqIntegralZhanBaoFailed(int errorResult) {
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel,false,null);
		HudManager.Instance.OpenHud(HudType.HudIntegralZhanBao);
	}
	public void Invoke_BuyChallengeCount() {
		HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true, null, true) as HudBuyTips;
		tips.SetData(VipRefreshType.JiFenShaiChallengeCount, string.Empty, null, null);
	}

	public void OnBuyJiFenShaiChallengeCount() {
		UpdateUI();
	}
}
