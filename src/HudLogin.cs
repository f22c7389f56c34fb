/*
 * Handles the login form, which sends a login request either by nickname or by numeric user id.
 * Two Invoke_ handlers switch the mode: each sets _nickNameLogin and swaps which of two object
 * groups is visible. Init fills the fields from stored preferences and starts in nickname mode.
 * The panel closes itself when LOAD_USER_SAVE_SUCCESS_LATER is broadcast; it subscribes in
 * AddListener and unsubscribes in ReleaseListener.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class HudLogin : HudBase
{
    public UIInput NickNameLbl;
    public UIInput IDLbl;
    public UIInput PassWordLbl;

    public List<GameObject> NickNameActiveObjs;
    public List<GameObject> IdActiveObjs;
    /// <summary>
    /// Chooses the branch Invoke_Ok takes; only the two Invoke_Use handlers change it.
    /// </summary>
    private bool _nickNameLogin = true;

    public override void AddListener()
    {
        base.AddListener();
        // The key string and handler must match the ones in ReleaseListener so that the same
        // subscription is removed.
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(), OnLoadUserSaveSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(), OnLoadUserSaveSuccess);
    }

    public override void Init()
    {
        base.Init();
        // The stored user name goes through MemoryTools.jiema before display; with no saved entry
        // the default is string.Empty.
        NickNameLbl.value = MemoryTools.jiema(PlayerPrefsUtil.GetString(PlayerPrefsEnum.UserName.ToString(), string.Empty));
        // With no saved id the field shows "-1".
        IDLbl.value = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1).ToString();
        Invoke_UseNickNameLogin();
    }
    

    public void Invoke_Ok()
    {
        if (_nickNameLogin)
        {
            // Nickname login sends an empty id string; the id branch below sends an empty name
            // instead.
            ProxyUser.Instance.ReqUserLogin(Common.GetReallyDeviceId(), PassWordLbl.value, NickNameLbl.value, string.Empty, LoginType.LoginByName);
        }
        else { 
        ProxyUser.Instance.ReqUserLogin(Common.GetReallyDeviceId(), PassWordLbl.value, string.Empty, IDLbl.value, LoginType.LoginByUid);
        }    
    }

    public void Invoke_Cancle()
    {

    }

    private void OnLoadUserSaveSuccess()
    {
        HudManager.Instance.CloseHud(HudType);
    }

    public void Invoke_UseNickNameLogin()
    {
        _nickNameLogin = true;
        foreach (GameObject item in NickNameActiveObjs)
        {
            item.SetActive(true);
        }
        foreach (GameObject item in IdActiveObjs)
        {
            item.SetActive(false);
        }
    }

    public void Invoke_UseIdLogin()
    {
        _nickNameLogin = false;
        foreach (GameObject item in NickNameActiveObjs)
        {
            item.SetActive(false);
        }
        foreach (GameObject item in IdActiveObjs)
        {
            item.SetActive(true);
        }
    }
}
