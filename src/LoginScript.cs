/*
 * Persistent login helper that requests the server list at start and reacts to two broadcasts.
 * When the server list arrives, it restores the saved user id and name, making up a random name on
 * a first run, and hands the id to ProxyUser; StartGame then logs in with that id. After a
 * successful login it saves the account, requests PVP data, re-sends fight results left pending by
 * an earlier disconnect, and may redirect to the first guide level.
 */
using System;
using System.Text;
using UnityEngine;
using Broadcast;

public class LoginScript : MonoBehaviour
{
    private bool _Init;
    public bool _destroy = false;
    private bool _loginWeb = false;

    /// <summary>
    /// Finds or creates the LoginScript object. AddComponent runs Awake, which sets _instance
    /// before GetComponent returns it.
    /// </summary>
    public static LoginScript Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject script = GameObject.Find("LoginScript");
                if(script == null)
                {
                    script = new GameObject("LoginScript");
                    script.AddComponent<LoginScript>();
                }
                _instance = script.GetComponent<LoginScript>();
            }
            return _instance;
        }
    }

    public static LoginScript _instance;

    /// <summary>
    /// Keeps the first instance across scene loads. A later copy destroys its own GameObject and
    /// sets _destroy.
    /// </summary>
    private void Awake()
    {
        _destroy = false;
        DontDestroyOnLoad(gameObject);
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            _destroy = true;
            return;
        }
        _instance = this;
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs once: it registers both listeners, then sends the server-list request.
    /// </summary>
    public void Init()
    {
        if (_Init)
            return;

        AddListener();

        ReqGetSeverList req = new ReqGetSeverList();
        req.HttpRequest();

        _Init = true;
    }
    
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), OnServerListUpdate);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginWeb);
    }

   


    /// <summary>
    /// 获取登录账户的UserId
    /// </summary>
    public void OnServerListUpdate()
    {
        if (ProxyPath.Instance.RecGetSeverList == null)
        {
            return;
        }

        // A stored id of -1, the default, means no account yet. The random name is only a
        // fallback, because a saved UserName is used when present.
        int userId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1, true);

        string userName = string.Empty;
        if (userId == -1)
        {
            // The name joins the Name of one random entry with the Name2 of another, which may be
            // the same entry.
            int nameIndex = UnityEngine.Random.Range(0, DataManager.PlayerNames.Objects.Count);
            int name2Index = UnityEngine.Random.Range(0, DataManager.PlayerNames.Objects.Count);
            userName = DataManager.PlayerNames.Objects[nameIndex].Name + DataManager.PlayerNames.Objects[name2Index].Name2;
        }


        string _UserName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.UserName.ToString(), userName, true);
        // Writes back the id, still -1 on a first run, and the chosen name.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), userId, true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), _UserName, true);

        ProxyUser.Instance.UserId = userId;
    }

    public void StartGame()
    {
        ProxyUser.Instance.ReqLogin(ProxyUser.Instance.UserId);
    }

    public void OnLoginWeb()
    {
        // Runs only once per session.
        if (_loginWeb) return;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), ProxyUser.Instance.UserId, true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), ProxyUser.Instance.RecLogin.UserInfo.Name, true);

        if (ProxyUser.Instance.UserId >= 0 && SystemUtil.IsUnlockSystem(SystemType.JueDouChang))
        {
            // 请求斗破行战报
            ProxyUser.Instance.ReqPVPInfo(false);
            ProxyUser.Instance.ReqAttackDefenceHealth(true, true);
        }

        // 请求掉线战报
        if (ProxyUser.Instance.UserId != -1)
        {
            // 血量积分赛
            if (!bool.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.JFS_Over.ToString(), "TRUE", false)))
            {
                // Reached only when JFS_Over, stored as a string that defaults to TRUE, reads
                // false. A nonzero saved room id then re-sends the result, and this branch leaves
                // the flag unchanged.
                int louId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JFS_LOUId.ToString(), 0, false);
                if (louId != 0)
                {
                    ProxyRoom.Instance.ReqJiFenShaiResult(louId, ProxyUser.Instance.UserId, true, -1);
                }
            }
            // 斗破场机器人
            if (!bool.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.JDC_Over.ToString(), "TRUE", false)))
            {
                int louId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JDC_LOUId.ToString(), 0, false);
                if (louId != 0)
                {
                    // Sets the pending winner, loser and fight-over type on ProxyRoom before the
                    // request. The saved id wins, the current user loses, and JDC_Over is then set
                    // back to TRUE.
                    ProxyRoom.Instance._reqingWinUserId = louId;
                    ProxyRoom.Instance._reqingLoseUserId = ProxyUser.Instance.UserId;
                    ProxyRoom.Instance._reqingFightOverType = FightOverType.DisConnnectOver;
                    ProxyRoom.Instance.ReqPvpRobotBattleResult(louId, louId, ProxyUser.Instance.UserId, FightOverType.DisConnnectOver, -1);
                    PlayerPrefsUtil.SetString(PlayerPrefsEnum.JDC_Over.ToString(), "TRUE", false);
                }
            }
        }
        // After a login in the Level scene, the player may be sent to the first guide level.
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Level.ToString())
        {
            GameRunningData.Instance.StartFirstGuideLevel();
        }
        _loginWeb = true;
    }



}
