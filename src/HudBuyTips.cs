/*
 * Thin HUD that forwards Init, listener registration and SetData to its VipBuyTipsPanel, passing
 * its own HudType at Init. Closing runs the panel's CloseCallback before the base close, and GoTo
 * parses param as an integer VipRefreshType.
 */
using UnityEngine;

public class HudBuyTips : HudBase
{
    public VipBuyTipsPanel VipBuyTipsPanel;

    public override void Init()
    {
        base.Init();
        VipBuyTipsPanel.Init(HudType, true, true);
    }

    public override void AddListener()
    {
        base.AddListener();
        VipBuyTipsPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        VipBuyTipsPanel.ReleaseListener();
    }

    /// <summary>
    /// 设置购买的刷新类型
    /// </summary>
    /// <param name="vipRefreshType">购买刷新的类型</param>
    /// <param name="param">参数</param>
    /// <param name="buyItemCallbackSuccess">购买道具后回调</param>
    /// <param name="buyRmbSuccessCallback">购买月卡成功后回调</param>
    public void SetData(VipRefreshType vipRefreshType, string param = "", Callback closeCallback = null,
                        Callback buyItemCallbackSuccess = null, Callback buyRmbSuccessCallback = null)
    {
        VipBuyTipsPanel.SetData(vipRefreshType, param, closeCallback, buyItemCallbackSuccess, buyRmbSuccessCallback);
    }

    public override void Invoke_Close()
    {
        // The callback is cleared after it runs so repeated closes do not call it twice.
        if (VipBuyTipsPanel.CloseCallback != null)
        {
            VipBuyTipsPanel.CloseCallback();
            VipBuyTipsPanel.CloseCallback = null;
        }
        base.Invoke_Close();
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);
        // param must parse as an int; the other SetData arguments keep their defaults.
        SetData((VipRefreshType)int.Parse(param));
    }

 
}
