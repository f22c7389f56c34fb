/*
 * Runs start-up steps for the scene the component sits in. Awake stores the instance and resets
 * both guide managers. Start branches on sceneName, which defaults to MainMenu. None only
 * schedules a load of the Test scene after one second. MainMenu clears the test ids and warms
 * shaders. Level logs in if needed, hooks device changes and loads the models for the three
 * current cards. Test logs in. Every path except None then checks the server's CouldLogin switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitScene : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one held.
    /// </summary>
    public static InitScene Instance;
    public string sceneName = "MainMenu";
    /// <summary>
    /// 是否已经预加载了具体的选关场景
    /// </summary>
    private bool _serverControlPreLoad;

    void Awake()
    {
        InitScene.Instance = this;

        // 引导
        FightGuide.Instance.Reset();
        GuideManager.Instance.Reset();
    }

    void Start()
    {
        // None returns before any other setup, including hiding the ad and initializing the HUDs.
        if (sceneName == SceneName.None.ToString())
        {
            Invoke("NoneSceneDoing", 1f);
            return;
        }

        //隐藏暂停广告
        CallJavaManager.Instance.hidePauseAD();

        AllHuds.Instance.Init();


        DataManager.NewLevelData.None();
        DataManager.CharacterSpawnerData.None();

        // Restores the server id from player prefs, with 0 when none is stored.
        ProxyUser.Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), 0);
        if (sceneName == SceneName.MainMenu.ToString())
        {
            ConfigManager.Instance.TestCharacterId = 0;
            ConfigManager.Instance.TestWeaponId = 0;
            ConfigManager.Instance.TestSkinId = 0;
            Shader.WarmupAllShaders();
        }
        else if (sceneName == SceneName.Level.ToString())
        {
            ProxyUser.Instance.ReqMarkAsSkilledPlayer(false);
            ConfigManager.Instance.TestGiftBagWuGongId = 0;
            // Logs in only when there is no login reply yet, using the stored user id or -1.
            if (ProxyUser.Instance.RecLogin == null)
            {
                ProxyUser.Instance.ReqLogin(PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1));
            }
            // A device change sends the player back to MainMenu through the loading HUD.
            GameRunningData.Instance.HandleDeviceChanged(delegate { HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu); });
            if (DontDestroyOnLoadScript.Instance != null)
            {
                DontDestroyOnLoadScript.Instance.PreLoadLoadTownByStage();
            }
            GameRunningData.Instance.HandleLogin();
            ConfigManager.Instance.TestCharacterId = 0;
            ConfigManager.Instance.TestWeaponId = 0;
            ConfigManager.Instance.TestSkinId = 0;
            List<byte> cardIds = new List<byte>();
            cardIds.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard1);
            cardIds.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard2);
            cardIds.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard3);
            string bgname = string.Empty;
            // For each current card with character data, an equipped skin (a non-zero fashion id)
            // replaces the character's own model name before that model path is loaded. Ids with
            // no data are skipped.
            foreach (var cardId in cardIds)
            {
                CharacterData c = DataManager.CharacterData.GetObject(cardId);
                if (c != null)
                {
                    bgname = c.ModelName;
                    int fashionId = ProxyUser.Instance.GetCurrectFashionId(c.Id, ItemType.Skin);
                    if(fashionId != 0)
                        bgname = DataManager.GetFashionDataByFashionId(ItemType.Skin, fashionId).ModelName;
                    GameRunningData.Instance.Load(ResourceType.Model + "/" + bgname, 0);
                }
            }
        }
        else if (sceneName == SceneName.Test.ToString())
        {
            if (ProxyUser.Instance.RecLogin == null)
            {
                ProxyUser.Instance.ReqLogin(PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1));
            }
            GameRunningData.Instance.HandleLogin();
        }
        // Runs here directly, as well as on the REC_SERVER_CONTROL_SUCCESS broadcast registered in
        // OnEnable.
        this.OnServerControl();
        GameRunningData.Instance.AttackNormalAllDis = false;
        // 服务器控制是否可登陆
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CouldLogin == 0)
        {
            // A CouldLogin value of 0 shows the version-error dialog.
            GameRunningData.Instance.ShowDialogVersionError(HudDialog.VersionError);
        }
    }

    #region 临时测试代码，跳关用的

    void NoneSceneDoing()
    {
        GameRunningData.Instance.StartLoadLevelAsync(SceneName.Test.ToString());
    }
    #endregion

    /// <summary>
    /// Listens only while enabled; OnDisable removes the same handler.
    /// </summary>
    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), this.OnServerControl);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), this.OnServerControl);
    }

    /// <summary>
    /// 处理服务器控制请求结果
    /// </summary>
    void OnServerControl()
    {
    }
}
