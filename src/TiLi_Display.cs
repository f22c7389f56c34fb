/*
 * Stamina readout showing current and maximum stamina, a recovery countdown while below the
 * maximum, and the cost of the current action. AddListener subscribes to stamina-refresh, login
 * and VIP-upgrade messages and redraws at once; ReleaseListener removes the same three. UseTiLi
 * compares the user's stamina with ConsumeTiLi, which UpdateConsumeTiLi sets, and opens the
 * stamina purchase prompt when it falls short.
 */
using Broadcast;
using UnityEngine;

public class TiLi_Display : MonoBehaviour
{

    public UILabel TiLiLbl;
    public UILabel RecoveryTimeLbl;
    /// <summary>
    /// Stamina cached at the last panel refresh. Update compares this copy, not the live value,
    /// against the maximum.
    /// </summary>
    int TiLi;

    //某些地方消耗的体力
    public UILabel ConsumeTiLiLbl;
    public int ConsumeTiLi;


    //绑定事件
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TILI.ToString(), UpdateTiLiPanel);
        // Redrawn immediately so the labels are current without waiting for the first refresh
        // message.
        UpdateTiLiPanel();

        BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
    }

    //解绑事件
    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TILI.ToString(), UpdateTiLiPanel);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
    }


    private void UpdateTiLiPanel()
    {
        TiLi = ProxyUser.Instance.RecLogin.UserInfo.TiLi;
        TiLiLbl.text = TiLi + "/" + Common.GetTiLiMaxValue();

        // At or above the maximum, the recovery label shows the full-stamina text, and Update
        // stops overwriting it because its own check fails.
        if (TiLi >= Common.GetTiLiMaxValue())
        {
            RecoveryTimeLbl.text = "体力恢复已满";
        }
    }

    void Update()
    {
        if (TiLi < Common.GetTiLiMaxValue())
        {
            // While below the maximum, RecoveryTime is cast to int and formatted as minutes every
            // frame.
            RecoveryTimeLbl.text = "恢复时间 [fee11b]" + Util.ToTimeMinutes((int)ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime) + "[-]";
        }
    }

    public void UpdateConsumeTiLi(int _ConsumeTiLi)
    {
        ConsumeTiLi = _ConsumeTiLi;
        ConsumeTiLiLbl.text = string.Format("每次消耗[fee11b]{0}[-]点", ConsumeTiLi);
    }

    //体力不足时打开体力购买界面
    public bool UseTiLi(Callback finishCallback = null)
    {
        // This only checks; no stamina is deducted here. With 5 stamina and a cost of 6, the
        // prompt opens and false is returned, and the callback runs the caller's next step after
        // purchase.
        if (ProxyUser.Instance.RecLogin.UserInfo.TiLi < ConsumeTiLi)
        {
            var hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
            hudBuyTips.SetData(VipRefreshType.TiLiRefresh, string.Empty, null, finishCallback);
            return false;
        }

        return true;
    }

    //点击按钮，出打开体力购买界面
    public void OnClick()
    {
        var hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
        hudBuyTips.SetData(
            VipRefreshType.TiLiRefresh,
            string.Empty,
            null
            );
    }

    public void Invoke_BuyTiLi()
    {
        var hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
        hudBuyTips.SetData(VipRefreshType.TiLiRefresh, string.Empty, null);
    }


    private void OnLoginSuccess()
    {
        UpdateTiLiPanel();
    }

    //升级
    private void OnUpgradeUserVip()
    {
        UpdateTiLiPanel();
    }
}
