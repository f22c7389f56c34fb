/*
 * Saves and loads game data through web requests. Save serializes an object to JSON, puts it in
 * the request and sends it, while listeners handle the replies. A failed send raises a counter; at
 * two failures it records an error message, opens the save warning HUD and broadcasts a network
 * error, otherwise it calls SendGameDataToServer again. A get reply is stored and sets
 * GameStaticData.Instance to the returned data, or to null when the server has none.
 */
using System;
using Broadcast;
using Newtonsoft.Json;
using UnityEngine;

public class ProxyGameStaticData : ProxyBase
{
    public bool hasReqException;  //防止反复请求失败造成弹出窗口大量叠加的问题
    public string ReqException = string.Empty;
    private static ProxyGameStaticData _instance;
    public int LoadIndex;
    public bool LoadFinished;
    public bool LoadGameResponse;
    /// <summary>
    /// Failure count for sends; reset to 0 only when the warning opens, not on success.
    /// </summary>
    public int ResponseFailureTime = 0;

    public RecGetGameData RecGetGameData;

    public bool battleResult;
    public static ProxyGameStaticData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyGameStaticData();
            }
            return _instance;
        }
    }

    public override void Init()
    {
        base.Init();
        // Clears the block, so SaveGameData can send again after Init.
        hasReqException = false;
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
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_GAME_DATA.ToString(), OnSendGameDataResponse);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_GAME_DATA.ToString(), OnGetGameDataResponse);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SEND_GAME_DATA.ToString(), OnSendGameDataResponse);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_GAME_DATA.ToString(), OnGetGameDataResponse);
    }

    /// <summary>
    /// Errors are logged and give an empty string, so Save still sends the request, with an empty
    /// gamedata.
    /// </summary>
    public static string Serialize<T>(T obj)
    {
        try
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
            return json;
        }
        catch (Exception e)
        {
            Debug.LogError("Load失败,原因:" + e.Message);
            return string.Empty;
        }
    }

    public static void Save<T>(T obj, ReqWebBase req)
    {
        string data = Serialize<T>(obj);
        Debug.Log(data);
        req.gamedata = data;
		
        req.HttpRequest();

    }

    public void Load(ReqWebBase req)
    {
        req.HttpRequest();

    }

    public void SaveGameData()
    {
        // While hasReqException is set, saving returns without sending anything.
        if (hasReqException)  //已经弹出了异常界面则不允许存储
        {
            return;
        }
        SendGameDataToServer();
    }

    public void LoadGameData()
    {
        // Reset before requesting, so LoadGameResponse stays false until OnGetGameDataResponse
        // runs.
        LoadGameResponse = false;
        LoadIndex = 0;
        GetGameDataFromServer();
    }


    void SendGameDataToServer()
    {
    }

    void GetGameDataFromServer()
    {
    }

    public void OnSendGameDataResponse(RecWebBase msg)
    {
        RecSendGameData data = msg as RecSendGameData;
        // Example: the first failure makes the count 1 and resends; the second makes it 2, opens
        // the warning and resets it to 0.
        if (data.Result != 0)  //服务器出现异常
        {                      //重复发送2次后弹出警示信息
            ResponseFailureTime++;
            Debug.Log("ResponseFailureTime:" + ResponseFailureTime);
        }
        else if (data.Result == 0)
        {
            Debug.Log("发送成功");
            return;
        }
        if (ResponseFailureTime >= 2)
        {
            ReqException = "服务端异常,无法上传存档,游戏无法进行";
            HudManager.Instance.OpenHud(HudType.HudSaveDataWarning, false, null, true);
            Debug.Log("弹出警示框无法存储");
            BroadcastMsg.Instance.Broadcast(MSG_HUD.WEB_NETWORK_ERROR.ToString());
            ResponseFailureTime = 0;
        }
        else
        {
            SendGameDataToServer();

        }
    }

    public void OnGetGameDataResponse(RecWebBase msg)
    {
        LoadGameResponse = true;
        Debug.Log("收到GameDataResponse");
        RecGetGameData data = msg as RecGetGameData;
        RecGetGameData = data;
        Debug.Log(data.gamedata);
        // A non-zero Result and null data are both treated as no save: Instance becomes null, and
        // LoadFinished is left unchanged.
        if (data.Result != 0 || data.gamedata == null)  //该用户没有server端数据
        {
            Debug.Log("该用户没有存档在服务器端");

            GameStaticData.Instance = null;
        }
        else
        {   
            GameStaticData _data = data.gamedata;
            GameStaticData.Instance = _data;
            LoadFinished = true;
        }

    }

    /// <summary>
    /// Counts finished loads; when the eighth arrives it sets LoadFinished and starts the asset
    /// check on the load HUD. LoadGameData resets the count.
    /// </summary>
    private void LoadComplete(string message)
    {
        LoadIndex++;
        Debug.Log("加载完ID:" + LoadIndex + "数据类型：" + message);
        if (LoadIndex == 8)
        {
            LoadFinished = true;
            (HudManager.Instance.GetHud(HudType.HudAssetsLoad) as HudAssetsLoad).StartRunCheck();
        }
        
    }

}
