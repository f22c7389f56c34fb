/*
 * Runs the system settings HUD. Init shows the main panel, sets the sound and music toggles from
 * the stored volumes, and shows the save button only when the server control record enables it.
 * Secondary pages are opened inside SystemSecondPanels by index, with the main panel hidden.
 * Broadcast handlers forward save-list, save-load and password results to the account page.
 * Channel login notifications update the login and logout buttons and can send the game back to
 * the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class HudSystemSetting : HudBase
{
    public Transform ParentRoot;

    public Transform SoundCtrl;

    public Transform MusicCtrl;

    public SystemSecondPanels SystemSecondPanels;

    public GameObject MainPanel;

    public GameObject PhotonChangeDeviceIdBtn;

    public GameObject SaveButton;

    public GameObject LoginoutBtn;
    public UILabel LoginoutLbl;
    public GameObject TencentNoBtn;

    public override void Init()
    {
        base.Init();

        ParentRoot.gameObject.SetActive(true);

        // Calls the native pause hook on CallJavaManager each time the settings HUD opens.
        CallJavaManager.Instance.ShowBaiduPause();

        SystemSecondPanels.Init(this);

        // A volume above 0.5 counts as on. The click handlers only ever set 0 or 1, so the toggle
        // shows one of two states.
        SoundCtrl.SetChildActive(GameStaticData.Instance.soundVolume > 0.5f ? "ON" : "OFF");
        MusicCtrl.SetChildActive(GameStaticData.Instance.musicVolume > 0.5f ? "ON" : "OFF");

        MainPanel.SetActive(true);
        SystemSecondPanels.gameObject.SetActive(false);
        PhotonChangeDeviceIdBtn.gameObject.SetActive(false);

        //request if have save button
        if(ProxyUser.Instance.RecServerControl != null 
            && ProxyUser.Instance.RecServerControl.SwitchControl.SaveBtn > 0)
        {
            SaveButton.SetActive(true);
        }
        else
        {
            SaveButton.SetActive(false);
        }

        //腾讯相关
        UpdateTencentDisplay();
    }

    public override void AddListener()
    {
        base.AddListener();

        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SAVE_LIST_SUCCESS.ToString(), OnGetSaveListSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(), OnLoadUserSaveSuccessLater);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_USER_PWD_SUCCESS.ToString(), OnChangeUserPwdSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(), UpdateTencentDisplay);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SAVE_LIST_SUCCESS.ToString(), OnGetSaveListSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(), OnLoadUserSaveSuccessLater);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_USER_PWD_SUCCESS.ToString(), OnChangeUserPwdSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(), UpdateTencentDisplay);
    }

    /// <summary>
    /// Flips music between 0 and 1. Turning it off also pauses playback, and turning it on resumes
    /// it.
    /// </summary>
    public void OnMusicClick()
    {
        if (GameStaticData.Instance.musicVolume > 0.5f)
        {
            AudioManager.Instance.UpdateMusicVolume(0f);
            MusicCtrl.SetChildActive("OFF");
            AudioManager.Instance.PauseMusic(true);
        }
        else
        {
            AudioManager.Instance.UpdateMusicVolume(1f);
            MusicCtrl.SetChildActive("ON");
            AudioManager.Instance.PauseMusic(false);
        }
    }

    /// <summary>
    /// Same on/off threshold as music, but it only changes the volume and pauses nothing.
    /// </summary>
    public void OnSoundClick()
    {
        if (GameStaticData.Instance.soundVolume > 0.5f)
        {
            AudioManager.Instance.UpdateSoundVolum(0.0f);
            SoundCtrl.SetChildActive("OFF");
        }
        else
        {
            AudioManager.Instance.UpdateSoundVolum(1f);
            SoundCtrl.SetChildActive("ON");
        }
    }

    public void Invoke_LiBaoDuiHuan()
    {
        SystemSecondPanels.OpenPanel(0);
        MainPanel.SetActive(false);
        SystemSecondPanels.gameObject.SetActive(true);
    }

    public void Invoke_ContactUs()
    {
        SystemSecondPanels.OpenPanel(1);
        MainPanel.SetActive(false);
        SystemSecondPanels.gameObject.SetActive(true);
    }

    /// <summary>
    /// This HUD is closed before the announcement HUD is opened, which is given null data.
    /// </summary>
    public void Invoke_YouXiGongGao()
    {
        HudManager.Instance.CloseHud(HudType);
        HudGongGao hud = HudManager.Instance.OpenHud(HudType.HudGongGao) as HudGongGao;
        hud.SetData(null);
    }

    public void Invoke_ExitApp()
    {
        CallJavaManager.Instance.Exit();
    }

    public void Invoke_AccountManage()
    {
        // With no user id (-1) or when IsReqName is false, device registration is requested first
        // and the settings root is hidden until its callback re-shows it. The account page is not
        // opened on this path.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() =>
                {
                    ParentRoot.gameObject.SetActive(true);
                });
            ParentRoot.gameObject.SetActive(false);
            return;
        }

        SystemSecondPanels.OpenPanel(3);
        MainPanel.SetActive(false);
        SystemSecondPanels.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a new device id from the real id minus its last four characters plus the current time
    /// fields. That id must be at least four characters long or Remove throws. All preferences are
    /// then wiped, the new id is stored and the app quits.
    /// </summary>
    public void Invoke_PhoneDevice()
    {
        string tempDeviceId = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month
            + System.DateTime.Now.Day + System.DateTime.Now.Hour + System.DateTime.Now.Second;
        tempDeviceId = Common.GetReallyDeviceId().Remove(Common.GetReallyDeviceId().Length - 4) + tempDeviceId;
        Debug.LogError(tempDeviceId);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString(PlayerPrefsEnum.PhoneTestDeviceId.ToString(), tempDeviceId);
        Application.Quit();
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }

    void OnServerControlSuccess()
    {
        SystemSecondPanels.OnServerControlSuccess();
    }

    void OnGetSaveListSuccess()
    {
        SystemSecondPanels.AccountManagePanel.OnGetSaveListSuccess();
    }

    void OnLoadUserSaveSuccessLater()
    {
        SystemSecondPanels.AccountManagePanel.OnLoadUserSaveSuccess();
    }

    void OnChangeUserPwdSuccess()
    {
        SystemSecondPanels.AccountManagePanel.UpdateUI();
    }

    /// <summary>
    /// Outside the channel build, the logout button is hidden and the alternative button shown. In
    /// the channel build the wait panel is closed and the two buttons follow the login state.
    /// </summary>
    void UpdateTencentDisplay()
    {
        if (!ConfigManager.Instance.IsTencentChannel) //no tencent channel
        {
            LoginoutBtn.SetActive(false);
            TencentNoBtn.SetActive(true);
        }
        else
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);

            LoginoutBtn.SetActive(ConfigManager.Instance.TencentListener.IsLogin);
            TencentNoBtn.SetActive(!ConfigManager.Instance.TencentListener.IsLogin);

            LoginoutLbl.text = "退出";
            // The label becomes "退出" followed by the name of the platform value, cast to the
            // Chinese platform enum. The name is appended only when logged in with a platform
            // other than None.
            if (ConfigManager.Instance.TencentListener.IsLogin && ConfigManager.Instance.TencentListener.TencentPlatform != TencentPlatform.None)
            {
                LoginoutLbl.text += (TencentChinesePlatform)ConfigManager.Instance.TencentListener.TencentPlatform;
            }

            // A logged-out state reloads the main menu scene, so a logout notification while
            // settings are open leaves the battle or menu.
            if(!ConfigManager.Instance.TencentListener.IsLogin) //tencent logouted
            {
                HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu, false, true);
            }
        }
    }

    public void Invoke_TencentLogout()
    {
        CallJavaManager.Instance.TencentUserLogout();
    }
}
