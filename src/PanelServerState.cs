/*
 * Shows one row of a server list. Init stores the server info and the owning HudServerList, then
 * paints the row. The name gets a test-server suffix for type 0 and a production suffix otherwise.
 * Status 1, 2 and 3 colour the dot and state text green, yellow and red, with smooth, crowded and
 * full labels; any other status leaves them unchanged. OnToggle makes this server the active one
 * and closes the list.
 */
using UnityEngine;

public class PanelServerState : MonoBehaviour
{
    public UI2DSprite PointSprite;
    public UILabel ServerNameLbl;
    public UILabel ServerStateLbl;
    ServerInfo ServerInfo;
    HudServerList manager;

    public void Init(ServerInfo info, HudServerList _manager)
    {
        ServerInfo = info;
        manager = _manager;
        UpdateUI();
    }

    void UpdateUI()
    {
        if (ServerInfo != null)
        {
            if (ServerInfo.type == 0)
            {
                ServerNameLbl.text = ServerInfo.name + "(测试服)";
            }
            else
            {
                ServerNameLbl.text = ServerInfo.name + "(正式服)";
            }

            if (ServerInfo.status == 1)
            {
                PointSprite.color = Color.green;
                ServerStateLbl.color = Color.green;
                ServerStateLbl.text = "流畅";
            }
            else if (ServerInfo.status == 2)
            {
                PointSprite.color = Color.yellow;
                ServerStateLbl.color = Color.yellow;
                ServerStateLbl.text = "拥挤";
            }
            else if (ServerInfo.status == 3)
            {
                PointSprite.color = Color.red;
                ServerStateLbl.color = Color.red;
                ServerStateLbl.text = "爆满";
            }
        }
    }


    public void OnToggle()
    {
        // Sets the proxy address and default-server display. Type 0 selects the test version-file
        // path and type 1 the regular one; any other type keeps the previous URL.
        ProxyPath.Instance.url = ServerInfo.addr;
        DefaultServer.instance.UpdateUI(ServerInfo);

        if (ServerInfo.type == 0)
        {
            PathTool.versionfileurl = PathTool.versionfilepathtest;
        }
        else if (ServerInfo.type == 1)
        {
            PathTool.versionfileurl = PathTool.versionfilepath;
        }
        Debug.Log("下载MD5文件地址:" + PathTool.versionfileurl);
        manager.CloseHud();
    }

    public void ReturnSelftoPool()
    {
        // The pool key is built from the manager's HudType, so Init must have run before this.
        PoolManager.Instance.ReturnResource(ResourceType.Hud + "/" + manager.HudType + "/PanelServerState", gameObject);
    }
}
