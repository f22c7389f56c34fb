/*
 * Holds file paths and the server address. Init builds the asset bundle and MD5 file paths under
 * the persistent data path plus the platform folder. A server list reply with a zero Result picks
 * an entry, stores its address in url and broadcasts SEVERLIST_UPDATE.
 */
using Broadcast;
using Newtonsoft.Json;
using UnityEngine;

public class ProxyPath : ProxyBase
{
    //数据资源包地址
    public string databundlepath_PC;
    public string characterbundlepath_PC;

    public string ServercontrolUrl = "http://devserver.example/gameweb/dev/game_control.php";
    public string url = "http://203.0.113.35:2345";

    public string databundlepath_Android;
    public string characterbundlepath_Android;

    public string localmd5filepath;

    public string datafile_PC;
    private static ProxyPath _instance;

    public RecGetSeverList RecGetSeverList;
    public static ProxyPath Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyPath();
            }
            return _instance;
        }
    }
    public override void Init()
    {
        base.Init();

        datafile_PC = Application.persistentDataPath;
        // The PC and Android paths are built with the same expression, so they differ only through
        // PathTool.Platform.
        databundlepath_PC = Application.persistentDataPath + "/" + PathTool.Platform + PathTool.AssetBundlePath + "Data.assetbundle";
        characterbundlepath_PC = Application.persistentDataPath + "/" + PathTool.Platform +PathTool.AssetBundlePath + "Character.assetbundle";
        databundlepath_Android = Application.persistentDataPath + "/" + PathTool.Platform + PathTool.AssetBundlePath + "Data.assetbundle";
        characterbundlepath_Android = Application.persistentDataPath + "/" + PathTool.Platform + PathTool.AssetBundlePath + "Character.assetbundle";

        localmd5filepath = Application.persistentDataPath + "/" + PathTool.Platform + "VersionNum/VersionMD5.txt";
    }

    public override void End()
    {
        base.End();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void AddListener()
    {
        base.AddListener();

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_SEVER_LIST.ToString(), OnGetSeverList);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_SEVER_LIST.ToString(), OnGetSeverList);
    }

    public void OnGetSeverList(RecWebBase msg)
    {
        // A reply with a non-zero Result is ignored, and url keeps its previous value.
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecGetSeverList = msg as RecGetSeverList;

        ServerInfo _serverInfo = null;

        // PRD selects the second list entry and any other setting selects the first, so PRD needs
        // at least two entries.
        if (ConfigManager.Instance.PRD)
        {
            _serverInfo = Instance.RecGetSeverList.serverlist[1];
        }
        else
        {
            _serverInfo = Instance.RecGetSeverList.serverlist[0];
        }
      // url is replaced by the chosen address before the broadcast, so listeners read the new
      // value.
      Instance.url = _serverInfo.addr;
      BroadcastMsg.Instance.Broadcast(MSG_HUD.SEVERLIST_UPDATE.ToString());
    }
}
