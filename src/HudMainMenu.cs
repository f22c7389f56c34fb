/*
 * Drives the main menu screen: it toggles menu widgets from ConfigManager flags, shows the stored
 * user name and version, and routes button presses to login, start-game and Tencent-channel
 * sign-in. Listeners registered in AddListener feed login, server-control and Tencent broadcasts
 * back into it, and ReleaseListener removes the same four. Starting a game is a two-step
 * handshake: Invoke_StartGame sets _canToLevelScene, and OnGameStartSuccess, reached from the
 * LOGIN_SUCCESS broadcast, consumes that flag before requesting the level scene. A
 * _wait/_waitTiming pair, checked in Update, closes the wait panel opened around Tencent calls
 * after six seconds if no login notification closes it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudMainMenu : HudBase
{
    /// <summary>
    /// Static handle to the live menu, set in Init1 and set back to null in Sound once the level
    /// load is requested.
    /// </summary>
    public static HudMainMenu m_pIns;
    public UILabel UserName;
    public GameObject LoginButton;
    public GameObject PlayButton;
    public GameObject SaveButton;
    public UILabel VersionNum;

    /// <summary>
    /// Objects shown only when ConfigManager.Instance.HaveIp is true; NoIps gets the opposite
    /// state.
    /// </summary>
    public List<GameObject> HasIps;
    public List<GameObject> NoIps;


    public override void Init1()
    {
        base.Init1();
        m_pIns = this;

        for (int i = 0; i < HasIps.Count; i++)
        {
            HasIps[i].SetActive(ConfigManager.Instance.HaveIp);
        }

        for (int i = 0; i < NoIps.Count; i++)
        {
            NoIps[i].SetActive(!ConfigManager.Instance.HaveIp);
        }

        // Clears any pending wait-panel countdown so a fresh Init1 does not inherit one from an
        // earlier show.
        _wait = false;
        _waitTiming = 0;

        // Stays hidden until UpdateSaveBtnDisplay reads the server switch, either three seconds
        // into Update or on a server-control broadcast.
        SaveButton.SetActive(false);
    }

    public override void Init()
    {
        base.Init();
        Time.timeScale = 1;
        _autoDisplay = false;
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the device screen from dimming.
        Screen.sleepTimeout = -1;

        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        if (PlayerPrefsUtil.HasKey(PlayerPrefsEnum.UserName.ToString(), true))
        {
            // After a login the stored name is encoded (MemoryTools.bianma); the new player's one is not.
            string userName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.UserName.ToString(), string.Empty, true);
            // jiema is run on the stored value; a non-empty result is shown, otherwise the raw
            // string is, so a value whose jiema result is empty appears unchanged.
            UserName.text = MemoryTools.jiema(userName).Length > 0 ? MemoryTools.jiema(userName) : userName;
        }

        // Version and SonVersion are joined with a dot after the fixed label, so 2 and 5 give 2.5.
        VersionNum.text = "游戏版本: " + ConfigManager.Instance.Version.ToString() + "." + ConfigManager.Instance.SonVersion.ToString();

        AudioManager.Instance.PlayMusic(AudioManager.LogoBgMusicFilePath, 0);

        // Runs last so the Tencent buttons match the current channel and login state each time the
        // menu is initialised.
        UpdateTencentDisplay();
    }


    public override void AddListener()
    {
        base.AddListener();

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginWeb);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS2.ToString(), OnServerControl);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_FAILED.ToString(), OnServerControlFailed);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(), OnTencentLoginNotify);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginWeb);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS2.ToString(), OnServerControl);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_FAILED.ToString(), OnServerControlFailed);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(), OnTencentLoginNotify);
    }

    /// <summary>
    /// Guards the one-time save-button refresh in Update; Init resets it, so the refresh happens
    /// once per Init.
    /// </summary>
    bool _autoDisplay;

    public override void Update()
    {
        base.Update();

        // _timing comes from HudBase; once it reaches 3 seconds the save button is refreshed a
        // single time.
        if (!_autoDisplay && _timing >= 3.0f)
        {
            UpdateSaveBtnDisplay();
            _autoDisplay = true;
        }

        if (_wait)
        {
            _waitTiming += Time.deltaTime;
            // If no TENCENT_LOGIN_NOTIFY has closed the wait panel within 6 seconds, it is closed
            // here and the countdown reset.
            if (_waitTiming >= 6.0f)
            {
                CancleWaitLoadPanel();
            }
        }
    }

    public void ShowPlayButton()
    {
        Debug.Log("显示PlayButton");
        PlayButton.SetActive(true);
        // 弹出动作
        PlayButton.GetComponent<TweenAlpha>().PlayForward();
    }

    public void ShowLoginButton()
    {
        Debug.Log("显示LoginButton");
        LoginButton.SetActive(true);
        // ShowPlayButton does not hide LoginButton, so CloseLoginButton is needed for that
        // direction.
        PlayButton.SetActive(false);
    }

    public void CloseLoginButton()
    {
        LoginButton.SetActive(false);
    }
    /// <summary>
    /// Set by Invoke_StartGame and consumed by OnGameStartSuccess, so a LOGIN_SUCCESS broadcast not
    /// preceded by a start request from this menu does not load the level.
    /// </summary>
    public bool _canToLevelScene;
    bool _onLoginWeb;

    public bool CanToLevelScene
    {
        get
        {
            return _canToLevelScene;
        }
    }

    public void Invoke_StartGame()
    {
        // Blacklisted users are stopped with the blacklist tip before the device check and before
        // the flag is set.
        if (ProxyUser.Instance.IsBlackUser(BlackListType.CouldLogin))
        {
            HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.CouldLogin], 1, 0, false);
            return;
        }

        //如果当前需要切换设备将不能进入游戏
        if (GameRunningData.Instance.HandleDeviceChanged(() =>
        {
			// Action handed to HandleDeviceChanged that reopens the login HUD; when that call
			// returns true the start attempt ends without setting the flag.
			HudManager.Instance.OpenHud(HudType.HudLogin, false, null, true);
        }))
        {
            return;
        }

        // Set only after both checks pass and just before StartGame, so OnGameStartSuccess accepts
        // the next success.
        _canToLevelScene = true;
        LoginScript.Instance.StartGame();
    }

    public void Invoke_MoreGame()
    {
        CallJavaManager.Instance.MoreGame();
    }

    public bool OnGameStartSuccess()
    {
        if (!_canToLevelScene)
        {
            return false;
        }
        // Cleared at once so a second success broadcast cannot request a second level load, even
        // when the guide level takes over below.
        _canToLevelScene = false;

        /////////////////////////////
        /// 收集基础信息
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.User_Login, string.Empty, string.Empty, string.Empty);
        // When StartFirstGuideLevel(true) returns true, false is returned and the level scene load
        // below is skipped.
        if (GameRunningData.Instance.StartFirstGuideLevel(true))
        {
            return false;
        }

        GameRunningData.Instance.InitSceneLateGC = false;

        // The coroutine performs the scene load request, so true means that request has been made.
        StartCoroutine(Sound());



        return true;
    }

    IEnumerator Sound()
    {
        // From here on, code that checks m_pIns finds no menu.
        m_pIns = null;
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f, 1f);

        //  暂停游戏，防止按两次开始按钮
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true, 0);
        ////////////////////////////////

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// LOGIN_SUCCESS handler; all the work, including the check of _canToLevelScene, happens inside
    /// OnGameStartSuccess.
    /// </summary>
    public void OnLoginWeb()
    {
        if (OnGameStartSuccess())
        {

        }
    }

    #region Login
    public void Invoke_Login()
    {
        // A stored UserId above 0 marks a saved account; only then is the save-warning dialog
        // considered.
        if (PlayerPrefs.GetInt(PlayerPrefsEnum.UserId.ToString(), -1) > 0)
        {
            string userName = MemoryTools.jiema(PlayerPrefs.GetString(PlayerPrefsEnum.UserName.ToString(), string.Empty));
            if (!string.IsNullOrEmpty(userName))
            {
                // The decoded name fills both {0} slots; the dialog does not hold back the login
                // HUD, which opens right after either way.
                HudDialog.Instance.ShowDialog(
                    HudDialogType.Ok,
                    string.Format(
                        "[623323]请确保当前存档[cd280d]{0}[-]以保存至最新,\n否则切换存档后,\n[cd280d]{0}[-]有可能丢失一部分数据,\n您可在点击[cd280d]\"开始游戏\"[-]后\n选择[cd280d]\"设置->账号管理\"[-]中保存存档[-]", userName),
                    null,
                    null,
                    "好的",
                    string.Empty,
                    -28f, 1f, 1f, 1f, 28, -64f);
            }
        }


        HudManager.Instance.OpenHud(HudType.HudLogin, false, null, true);
    }

    #endregion

    public void OnServerControl()
    {
        UpdateSaveBtnDisplay();
    }

    public void OnServerControlFailed()
    {
        UpdateSaveBtnDisplay();
    }

    void UpdateSaveBtnDisplay()
    {
        // Any SaveBtn value above 0 shows the button, 0 or less hides it; the failure broadcast
        // calls this too, so whatever RecServerControl holds is applied.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.SaveBtn > 0)
        {
            SaveButton.SetActive(true);
        }
        else
        {
            SaveButton.SetActive(false);
        }
    }

    public void UpdateTencentDisplay()
    {
        // Off the Tencent channel the sign-in buttons are hidden, the custom start buttons shown,
        // the start button placed at the origin and the logout button hidden, and Tencent login
        // state is never read.
        if (!ConfigManager.Instance.IsTencentChannel)
        {
            for (var i = 0; i < TencentLoginBtns.Count; i++)
            {
                TencentLoginBtns[i].SetActive(false);
            }

            for (var i = 0; i < TencentCustomStartGameBtns.Count; i++)
            {
                TencentCustomStartGameBtns[i].SetActive(true);
            }

            TencentGameStartBtn.transform.localPosition = Vector3.zero;

            LoginoutBtn.gameObject.SetActive(false);

            return;
        }
        for (var i = 0; i < TencentLoginBtns.Count; i++)
        {
            TencentLoginBtns[i].SetActive(!ConfigManager.Instance.TencentListener.IsLogin);
        }

        for (var i = 0; i < TencentCustomStartGameBtns.Count; i++)
        {
            TencentCustomStartGameBtns[i].SetActive(ConfigManager.Instance.TencentListener.IsLogin);
        }

        // On the Tencent channel the start button moves up 35 units; sign-in buttons show while
        // logged out, start and logout buttons while logged in.
        TencentGameStartBtn.transform.localPosition = new Vector3(0, 35, 0);

        LoginoutBtn.gameObject.SetActive(ConfigManager.Instance.TencentListener.IsLogin);
        LoginoutLbl.text = "退出";
        if (ConfigManager.Instance.TencentListener.IsLogin
            && ConfigManager.Instance.TencentListener.TencentPlatform != TencentPlatform.None)
        {
            // Concatenation turns the enum into its member name, so the label becomes the exit
            // text followed by the TencentChinesePlatform name; with platform None it stays the
            // exit text alone.
            LoginoutLbl.text += (TencentChinesePlatform)ConfigManager.Instance.TencentListener.TencentPlatform;
        }
    }

    void OnTencentLoginNotify()
    {
        // Only the Tencent channel opens the wait panel, so only there is it closed before the
        // buttons are refreshed.
        if (ConfigManager.Instance.IsTencentChannel)
        {
            CancleWaitLoadPanel();
        }

        UpdateTencentDisplay();
    }

    float _waitTiming;
    bool _wait;
    /// <summary>
    /// Opens the wait HUD and starts the 6-second countdown that Update checks; CancleWaitLoadPanel
    /// undoes both.
    /// </summary>
    void WaitLoadPanel()
    {
		HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true);
        _wait = true;
        _waitTiming = 0;
    }

    void CancleWaitLoadPanel()
    {
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true, null);
        _wait = false;
        _waitTiming = 0;
    }

    public List<GameObject> TencentCustomStartGameBtns;
    public List<GameObject> TencentLoginBtns;
    public GameObject TencentGameStartBtn;
    public GameObject LoginoutBtn;
    public UILabel LoginoutLbl;

    /// <summary>
    /// Each Tencent sign-in entry does nothing off the Tencent channel and opens the wait panel
    /// only when the Java-side call returns true.
    /// </summary>
    public void Invoke_TencentYouKe()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
        {
            return;
        }

        if (CallJavaManager.Instance.YKLogin())
        {
            WaitLoadPanel();
        }
    }

    public void Invoke_TencentQQ()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
        {
            return;
        }

        if (CallJavaManager.Instance.QQLogin())
        {
            WaitLoadPanel();
        }
    }

    public void Invoke_TencentWeiXin()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
        {
            return;
        }

        if (CallJavaManager.Instance.WXLogin())
        {
            WaitLoadPanel();
        }
    }

    /// <summary>
    /// Unlike the sign-in entries, logout has no channel check and depends only on
    /// TencentUserLogout's result.
    /// </summary>
    public void Invoke_TencentLogout()
    {
        if (CallJavaManager.Instance.TencentUserLogout())
        {
            WaitLoadPanel();
        }
    }

}
