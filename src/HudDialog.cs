/*
 * Shared modal dialog. ShowDialog stores the title, button labels, layout values and callbacks,
 * and UpdateUI shows one or two buttons depending on the dialog type. Invoke_Ok or Invoke_Cancle
 * then hides the panel and runs the matching callback once. The static strings are ready-made
 * titles for common network and version errors and for the quit prompt.
 */
using UnityEngine;

public class HudDialog : HudBase
{
    public static string VersionError = "当前版本过低,请下载最新版本";
    public static string QuitApplication = "确定要退出游戏?";
    public static string FightResultReConnect = "网络错误,请重试";
    public static string FightResultError = "无法重连,请检查您的网络设置";

    private Callback _okCallback;
    private Callback _cancleCallback;

    private string _title;
    private HudDialogType _dialogType;
    private string _okBtnName;
    private string _cancleBtnName;

    public GameObject BtnRoot;
    public GameObject OkBtn;
    public GameObject CancleBtn;

    public UILabel OkBtnLbl;
    public UILabel CancleBtnLbl;
    public UILabel TitleLbl;

    public GameObject Panel;
    public PanelEffect PanelEffect;

    /// <summary>
    /// Each read asks HudManager to open the dialog hud and returns it cast to HudDialog, so
    /// reading Instance also opens the hud.
    /// </summary>
    public static HudDialog Instance
    {
        get
        {
            HudDialog _hud = HudManager.Instance.OpenHud(HudType.HudDialog) as HudDialog;
            return _hud;
        }
    }

    /// <summary>
    /// The optional values move the button row and the title on Y and set the title's colour and
    /// font size; the title keeps its current alpha.
    /// </summary>
    public void ShowDialog(HudDialogType dialogType, string title, Callback okCallback = null,
        Callback cancleCallback = null, string okBtnName = "确定", string cancleBtnName = "取消", float titlePosY = -5, float colorR = 0.937f, float colorG = 0.1176f, float colorB = 0.0078f, int fontSize = 42, float btnPosY = 5.0f)
    {
        BtnRoot.transform.localPosition = new Vector3(BtnRoot.transform.localPosition.x, btnPosY, BtnRoot.transform.localPosition.z);
        TitleLbl.transform.localPosition = new Vector3(TitleLbl.transform.localPosition.x, titlePosY, TitleLbl.transform.localPosition.z);
        TitleLbl.color = new Color(colorR, colorG, colorB, TitleLbl.color.a);
        TitleLbl.fontSize = fontSize;
        _dialogType = dialogType;
        _title = title;
        _okCallback = okCallback;
        _cancleCallback = cancleCallback;
        _okBtnName = okBtnName;
        _cancleBtnName = cancleBtnName;
        UpdateUI();

        // The panel is shown only after UpdateUI has set the texts and buttons, and then
        // PanelEffect plays.
        Panel.SetActive(true);
        PanelEffect.Do();
    }

    public void UpdateUI()
    {
        TitleLbl.text = _title;
        OkBtnLbl.text = _okBtnName;
        CancleBtnLbl.text = _cancleBtnName;

        // Ok or Cancle alone centres the single button, while OkCancle places the buttons at -100
        // and 100 on X. Any other type leaves the buttons as they were.
        if (_dialogType == HudDialogType.Ok)
        {
            OkBtn.SetActive(true);
            CancleBtn.SetActive(false);
            OkBtn.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else if (_dialogType == HudDialogType.Cancle)
        {
            OkBtn.SetActive(false);
            CancleBtn.SetActive(true);
            CancleBtn.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else if (_dialogType == HudDialogType.OkCancle)
        {
            OkBtn.SetActive(true);
            CancleBtn.SetActive(true);
            OkBtn.transform.localPosition = new Vector3(-100.0f, 0.0f, 0.0f);
            CancleBtn.transform.localPosition = new Vector3(100.0f, 0.0f, 0.0f);
        }
    }

    public void Invoke_Ok()
    {
        // The callback is cleared before it runs, so a second tap cannot fire it again until
        // ShowDialog sets a new one.
        Panel.SetActive(false);
        if (_okCallback != null)
        {
            Callback okCallback = _okCallback;
            _okCallback = null;
            okCallback();
        }
    }

    public void Invoke_Cancle()
    {
        // The panel is hidden before the callback runs, so a callback that calls ShowDialog again
        // leaves the new dialog visible. After a cancel, the ok callback stays stored until the
        // next ShowDialog replaces it.
        Panel.SetActive(false);
        if (_cancleCallback != null)
        {
            Callback cancleCallback = _cancleCallback;
            _cancleCallback = null;
            cancleCallback();
        }
    }
}
