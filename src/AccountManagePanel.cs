/*
 * Runs the account and save management page inside the system-settings panels, switching between
 * three child views: MainPanelPanel, LoadAccountPanel and LianXiKeFuPanel. Init and OpenPanel
 * reset to the main view and fill the labels from ProxyUser and from the ReqKey value stored in
 * PlayerPrefs. Upload and load requests go out through ProxyUser. Replies come back through
 * OnGetSaveListSuccess, which parses the first save entry into _saveData and shows the load view,
 * and through OnLoadUserSaveSuccess, which returns to the main view. ClosePanel steps back from a
 * child view to the main view and returns true only when the whole panel should close.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Web;

/////////////////////////////
/// 系统管理-存档管理面板
/////////////////////////////
public class AccountManagePanel : SystemSecondPanelBase
{
    public GameObject MainPanelPanel;
    public GameObject LoadAccountPanel;
    public GameObject LianXiKeFuPanel;

    public UILabel IDLbl;
    public UILabel NickNameLbl;
    public UILabel KeyLbl;

    public GameObject Explain_Opened;
    public GameObject Explain_Closed;

    //存档信息显示
    public UILabel LvLbl;
    public UILabel SaveTimeLbl;

    /// <summary>
    /// Parsed save taken from the server's list. It stays null until JieXi finds an entry, and
    /// UpdateUI fills LvLbl and SaveTimeLbl only once it is set, so those labels keep their old
    /// text until then.
    /// </summary>
    private RecLogin _saveData = null;
    private string _saveTime = string.Empty;
    private int _cId = 0;

    public override void Init(SystemSecondPanels manager)
    {
        base.Init(manager);

        MainPanelPanel.SetActive(true);
        LoadAccountPanel.SetActive(false);
        LianXiKeFuPanel.SetActive(false);

        UpdateUI();
    }

    public override void OpenPanel()
    {
        base.OpenPanel();

        MainPanelPanel.SetActive(true);
        LoadAccountPanel.SetActive(false);
        LianXiKeFuPanel.SetActive(false);

        UpdateUI();
    }

    public void UpdateUI()
    {
        // Exactly one of the two explanation objects is shown, chosen by whether ProxyUser holds
        // server-control data. OnServerControlSuccess calls UpdateUI again, so the choice updates
        // once that data arrives.
        if (ProxyUser.Instance.RecServerControl != null)
        {
            Explain_Opened.SetActive(true);
            Explain_Closed.SetActive(false);
        }
        else
        {
            Explain_Opened.SetActive(false);
            Explain_Closed.SetActive(true);
        }

        if (_saveData != null)
        {
            LvLbl.text = _saveData.UserInfo.Lv.ToString() + "级";
            SaveTimeLbl.text = _saveTime.ToString();

        }

        IDLbl.text = ProxyUser.Instance.UserId.ToString();
        NickNameLbl.text = ProxyUser.Instance.NickName.ToString();
        // This is the stored key, or an empty string if none was ever saved. Invoke_LoadOk sends
        // the same value.
        KeyLbl.text = PlayerPrefsUtil.GetString(PlayerPrefsEnum.ReqKey.ToString(), string.Empty);
    }

    /// <summary>
    /// SystemSecondPanels.Invoke_Close uses the result to decide whether to hide the whole settings
    /// page. It returns true from the main view or when no view is active. It returns false after
    /// stepping back from LoadAccountPanel or LianXiKeFuPanel to the main view, which also resets
    /// the title to 存档管理.
    /// </summary>
    public override bool ClosePanel()
    {
        if (MainPanelPanel.activeSelf)
        {
            MainPanelPanel.SetActive(false);
            LoadAccountPanel.SetActive(false);
            LianXiKeFuPanel.SetActive(false);

            return true;
        }
        else
        {
            if (LoadAccountPanel.activeSelf)
            {
                MainPanelPanel.SetActive(true);
                LoadAccountPanel.SetActive(false);
                LianXiKeFuPanel.SetActive(false);
                _manager.ChangeTitle("存档管理");
            }
            else if (LianXiKeFuPanel.activeSelf)
            {
                MainPanelPanel.SetActive(true);
                LoadAccountPanel.SetActive(false);
                LianXiKeFuPanel.SetActive(false);
                _manager.ChangeTitle("存档管理");
            }
            else
            {
                MainPanelPanel.SetActive(false);
                LoadAccountPanel.SetActive(false);
                LianXiKeFuPanel.SetActive(false);

                return true;
            }
        }

        // Reached only from the two child-view branches, so the panel stays open on the main view.
        return false;
    }

    public void Invoke_Save()
    {
        // Uploads are throttled until UploadUserSaveTiming reaches HandUploadUserSaveDuration. The
        // wait shown is the remaining time plus one, truncated to an int, so it never reads 0. For
        // example, with a duration of 30 and a timing of 12.4, the tip shows 18 seconds; with a
        // timing of 29.5, it shows 1.
        if (ProxyUser.Instance.UploadUserSaveTiming < Common.HandUploadUserSaveDuration)
        {
            HudTips.Instance.PlayTip(string.Format("操作次数过多,请{0}秒后再试", (int)(Common.HandUploadUserSaveDuration - ProxyUser.Instance.UploadUserSaveTiming + 1.0f)), 1.0f);
            return;
        }

        ProxyUser.Instance.ReqUploadUserSave();
    }

    public void Invoke_Load()  
    {
        // Loading does not send a request here. It opens the HudChangePassword HUD, and the actual
        // load request is sent by Invoke_LoadOk.
        HudManager.Instance.OpenHud(HudType.HudChangePassword);
    }

    public void Invoke_LoadOk()
    {
        // Sends the current user id with the stored key, which is an empty string when no key was
        // saved.
        ProxyUser.Instance.ReqLoadUserSave(ProxyUser.Instance.UserId, PlayerPrefsUtil.GetString(PlayerPrefsEnum.ReqKey.ToString(), string.Empty));
    }

    public void Invoke_LoadCancle()
    {
        // Cancel reuses ClosePanel. From the load view, that returns to the main view instead of
        // closing the page.
        ClosePanel();
    }

    /// <summary>读取系统管理成功</summary>
    public override void OnServerControlSuccess()
    {
        base.OnServerControlSuccess();
        UpdateUI();
    }

    /// <summary>读取系统存档成功</summary>
    public void OnGetSaveListSuccess()
    {
        MainPanelPanel.SetActive(false);
        LoadAccountPanel.SetActive(true);
        LianXiKeFuPanel.SetActive(false);
        _manager.ChangeTitle("档案读取");
        JieXi();

        UpdateUI();
    }

    /// <summary>读取确定成功</summary>
    public void OnLoadUserSaveSuccess()
    {
        MainPanelPanel.SetActive(true);
        LoadAccountPanel.SetActive(false);
        LianXiKeFuPanel.SetActive(false);
        UpdateUI();
    }

    /// <summary>
    /// Only the first entry of SaveList is used. If the list is null or empty, the method returns
    /// and the previously parsed _saveData, _saveTime and _cId stay as they were. Content is
    /// URL-decoded and then deserialized from JSON as RecLogin, whose UserInfo.Lv feeds LvLbl.
    /// </summary>
    private void JieXi()
    {
        //解析成固定数据
        if (ProxyUser.Instance.RecSaveList == null
            || ProxyUser.Instance.RecSaveList.SaveList == null
            || ProxyUser.Instance.RecSaveList.SaveList.Count <= 0)
        {
            return;
        }

        UserListData data = ProxyUser.Instance.RecSaveList.SaveList[0];

        _saveTime = data.SaveTime.ToString();
        _saveData = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(data.Content));
        _cId = data.Cid; 
    }


}
