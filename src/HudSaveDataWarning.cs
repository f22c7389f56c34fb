/*
 * Error popup that shows ProxyGameStaticData.ReqException, refreshed on Init and on each
 * WEB_NETWORK_ERROR broadcast while it listens; QuietGame closes it and loads the MainMenu scene.
 */
using Broadcast;
using UnityEngine;

public class HudSaveDataWarning : HudBase
{
	public UILabel ErrorMsg;

    //初始化
	public override void Init()
	{
		base.Init();
		UpdateUI();
	}

    //关闭
	public override void End()
	{
		base.End();
	}

    //监听
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.WEB_NETWORK_ERROR.ToString(), OnWebNetWorkError);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        // Uses the same key and handler as AddListener, so the two calls cancel out.
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WEB_NETWORK_ERROR.ToString(), OnWebNetWorkError);
    }

    //更新UI
    public void UpdateUI()
    {
		ErrorMsg.text = ProxyGameStaticData.Instance.ReqException;
    }

    //收到网络异常
    public void OnWebNetWorkError()
    {
        UpdateUI();
    }

    //返回登陆界面
    public void QuietGame()
    {
        HudManager.Instance.CloseHud(HudType.HudSaveDataWarning);
        HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu);
    }
}
