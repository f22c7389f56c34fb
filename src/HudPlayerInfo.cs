/*
 * A player info screen made of a right panel and a left panel. Init sets up both panels and draws
 * them. UpdateUI redraws both, and AddListener makes it run again whenever the UPDRAGE_USER_VIP
 * message is broadcast.
 */
using UnityEngine;

public class HudPlayerInfo : HudBase
{
    public PlayerInfoRightPanel PlayerInfoRightPanel;

    public PlayerInfoLeftPanel PlayerInfoLeftPanel;


    public override void Init()
    {
        base.Init();
        PlayerInfoRightPanel.Init(this);
        PlayerInfoLeftPanel.Init();
        UpdateUI();
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);
        PlayerInfoLeftPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        // Must use the same message key and delegate as AddListener, or UpdateUI stays registered
        // after the panel releases its listeners.
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);
        PlayerInfoLeftPanel.ReleaseListener();
    }

    public void UpdateUI()
    {
        PlayerInfoRightPanel.UpdateUI();
        PlayerInfoLeftPanel.UpdateUI();
    }


}
