/*
 * Lets a new player choose a nickname and a server, then sends a registration request. Init fills
 * the input with the stored nickname and sets up the ServerPanel. Random names come from a cached
 * list in ProxyUser and are requested from the server when that list is empty. Invoke_OK validates
 * the name and the chosen server before sending, keeps a wait panel open until the request
 * succeeds or fails, and the hud closes itself when the registration success message arrives.
 */
using UnityEngine;

public class HudCreateName : HudBase 
{
    public UIInput NickNameInput;
    public UILabel CopyLbl;

    private Callback _callback;
    
    public ServerPanel ServerPanel;
    public override void Init1()
    {
        base.Init1();

        // Lets ServerPanel clear its loaded flag so the server list is filled again for this
        // opening.
        ServerPanel.Init1();
    }

	public override void Init () 
    {
        base.Init();
        NickNameInput.value = ProxyUser.Instance.NickName;

        ServerPanel.Init(this);
    }
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REG_DEVICE_NAME_SUCCESS.ToString(), OnRegDeviceNameSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString(), OnRandomNameSuccess);
        // The server panel's listener is added and released together with the hud's own listeners.
        ServerPanel.AddListener();
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REG_DEVICE_NAME_SUCCESS.ToString(), OnRegDeviceNameSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString(), OnRandomNameSuccess);
        ServerPanel.ReleaseListener();
    }

    public void SetCallback(Callback callbak)
    {
        _callback = callbak;
    }

    /// <summary>
    /// With an empty cache a request is sent and the name is filled when the success message
    /// arrives; otherwise the next cached name is used at once.
    /// </summary>
    public void Ivnoke_RandomName()
    {
        if (ProxyUser.Instance.RandomNames == null || ProxyUser.Instance.RandomNames.Count == 0)
        {
            ReqRandName req = new ReqRandName();
            req.HttpRequest();
        }
        else
        {
            OnRandomNameSuccess();
        }
    }

    private void OnRandomNameSuccess()
    {
        // Takes and removes the first cached name, so repeated calls give different names; the
        // list must not be empty here.
        string randomName = ProxyUser.Instance.RandomNames[0];
        ProxyUser.Instance.RandomNames.RemoveAt(0);
        NickNameInput.value = randomName;
    }

    public void Invoke_OK()
    {

        // The label copy measures the rendered width, so a name with few characters can still be
        // rejected as wider than 150; checks run in order: empty, too wide, fewer than 2
        // characters.
        CopyLbl.text = NickNameInput.value;
        if (NickNameInput.value.Length <= 0)
        {
            HudTips.Instance.PlayTip("请输入昵称");
            return;
        }
        if (CopyLbl.width > 150)
        {
            HudTips.Instance.PlayTip("昵称太长");
            return;
        }
        if (NickNameInput.value.Length < 2)
        {
            HudTips.Instance.PlayTip("昵称太短");
            return;
        }

        // The separating spaces are themselves in this string, so a space anywhere in the name is
        // rejected too.
        string illegalChars = "\" \' [ { ] } | : , \\";
        for (int i = 0; i < NickNameInput.value.Length; i++)
        {
            if (illegalChars.Contains(NickNameInput.value[i].ToString()))
            {
                HudTips.Instance.PlayTip("含有非法字符 " + NickNameInput.value[i].ToString());
                return;
            }
        }

        if (NickNameInput.value.Contains("\n"))
        {
            HudTips.Instance.PlayTip("含有非法字符");
            return;
        }

        if(GameRunningData.Instance.HaveIllegalChar(NickNameInput.value))
        {
            HudTips.Instance.PlayTip("含有非法字符");
            return;
        }

        if (ServerPanel.SelectServerInfo == null)
        {
            HudTips.Instance.PlayTip("未选中合适的地区");
            return;
        }
        // A server with status 0 is refused.
        if(ServerPanel.SelectServerInfo.status == 0)
        { 
            HudTips.Instance.PlayTip("停业整顿,无法进入");
            return;
        }


        ReqRegName req = new ReqRegName();
        req.Name = NickNameInput.value;
        req.DeviceId = ProxyUser.Instance.DeviceId;
        req.ClientVersion = ConfigManager.Instance.GlobalVersion;
        req.ServerID = ServerPanel.SelectServerInfo.id;

        // The chosen server id and name are stored on ProxyUser before the request is sent, so
        // they stay set even if it fails.
        ProxyUser.Instance.ServerId = ServerPanel.SelectServerInfo.id;
        ProxyUser.Instance.ServerName = ServerPanel.SelectServerInfo.name;
        
        req.Uid = ProxyUser.Instance.UserId.ToString();//注册uid 
        // The wait panel is closed by either the success or the failure callback.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel); 
        req.ReqSuccessCallback = () =>
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        };
        req.ReqFailedCallback = (int obj) =>
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        };
        req.HttpRequest();
    }

    public void OnRegDeviceNameSuccess()
    {
        HudManager.Instance.CloseHud(this.HudType);   
    }
}
