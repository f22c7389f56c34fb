/*
 * Shows the chosen server's name and load state and stores its address in ProxyPath.url. Awake
 * tries once, and each SEVERLIST_UPDATE broadcast tries again until a server list exists; after
 * that the init flag blocks any further automatic pick. The ServerInfo overload redraws the labels
 * for one given server and saves it as JSON in player prefs under the ServerInfo key.
 * OpenServerList opens the list hud.
 */
using UnityEngine;

public class DefaultServer : MonoBehaviour
{
    public UI2DSprite pointgreen;
    public UILabel servername;
    public UILabel serverstate;
    public static DefaultServer instance;
    private bool init = false;
    
    void Awake()
    {
        instance = this;
        UpdateUI();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.SEVERLIST_UPDATE.ToString(),UpdateUI);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), UpdateUI);
    }
    private void UpdateUI()
    {
        // While the list is still null it returns, so a later SEVERLIST_UPDATE can try again;
        // after one full pass, init keeps the labels as they were set.
        if (ProxyPath.Instance.RecGetSeverList == null || init)
            return;

        //测试代码，跳过服务器列表
        ServerInfo info = null;
        if (PlayerPrefsUtil.HasKey(PlayerPrefsEnum.ServerInfo.ToString()))
        {
            info = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerInfo>(PlayerPrefsUtil.GetString(PlayerPrefsEnum.ServerInfo.ToString()));
        }
        else
        {
            info = ProxyPath.Instance.RecGetSeverList.serverlist[0];
        }

        // With PRD set, the second list entry is used and otherwise the first, so a PRD build
        // needs at least two servers in the list.
        if (ConfigManager.Instance.PRD)
        {
            info = ProxyPath.Instance.RecGetSeverList.serverlist[1];
        }
        else
        {
            info = ProxyPath.Instance.RecGetSeverList.serverlist[0];
        }

        // Only this method sets ProxyPath.url; the ServerInfo overload below leaves it unchanged.
        ProxyPath.Instance.url = info.addr;
        // Type 0 selects versionfilepathtest and the first name suffix; any other type selects
        // versionfilepath and the second suffix.
        if (info.type == 0)
        {
            PathTool.      versionfileurl = PathTool.versionfilepathtest;
            servername.text = info.name + "(测试服)";
        }
        else
        {
            PathTool.versionfileurl = PathTool.versionfilepath;
            servername.text = info.name + "(正式服)";
        }

        // Status 1, 2 and 3 map to green, yellow and red on both the dot and the label; any other
        // value leaves the previous colour and text.
        if (ProxyPath.Instance.RecGetSeverList.serverlist[0].status == 1)
        {
            pointgreen.color = Color.green;
            serverstate.color = Color.green;
            serverstate.text = "流畅";
        }
        else if (ProxyPath.Instance.RecGetSeverList.serverlist[0].status == 2)
        {
            pointgreen.color = Color.yellow;
            serverstate.color = Color.yellow;
            serverstate.text = "拥挤";
        }
        else if (ProxyPath.Instance.RecGetSeverList.serverlist[0].status == 3)
        {
            pointgreen.color = Color.red;
            serverstate.color = Color.red;
            serverstate.text = "爆满";
        }
        init = true;
    }

    public void UpdateUI(ServerInfo info)
    {
        if(info == null) return;
        if (info.type == 0)
        {
            servername.text = info.name + "(测试服)";
        }
        else
        {
            servername.text = info.name + "(正式服)";
        }

        if (info.status == 1)
        {
            pointgreen.color = Color.green;
            serverstate.color = Color.green;
            serverstate.text = "流畅";
        }
        else if (info.status == 2)
        {
            pointgreen.color = Color.yellow;
            serverstate.color = Color.yellow;
            serverstate.text = "拥挤";
        }
        else if (info.status == 3)
        {
            pointgreen.color = Color.red;
            serverstate.color = Color.red;
            serverstate.text = "爆满";
        }
        // The saved JSON is what the parameterless UpdateUI finds under the same key on a later
        // start.
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(info);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.ServerInfo.ToString(),json);
    }

    
    public void OpenServerList()
    {
        if(ProxyPath.Instance.RecGetSeverList == null)return;
        HudMainMenu.m_pIns.ShowLoginButton();
        Debug.Log("打开HudServerList");
        HudManager.Instance.OpenHud(HudType.HudServerList);

    }
    
    
}
