using System;
using UnityEngine;

/// <summary>
/// Entry point for billing and login. Native results come back by SendMessage to this GameObject's
/// name, so only one instance may stay alive.
/// </summary>
public class PGIAPManager : MonoBehaviour
{

    public enum Mobile_Type
    {
        IOS = 100,
        YD = 1,
        LT = 2,
        DX = 3,
        NONE = -1
    }

    public bool debugMode = false;          // 调试模式，不真正进行计费 
    public bool debugIsFailed = false;      // 是否为失败计费模式
    public bool clearData = false;          // 是否需要清除玩家的本地数据
    public bool showFps = false;            // 是否要显示fps

    public Mobile_Type MobileType = Mobile_Type.YD;              //支付渠道默认移动运  
    /// <summary>
    /// Each flag property reads one bit of the control table: 1 when the bit is set, otherwise 0.
    /// All of them are 0 before the table has loaded.
    /// </summary>
    public int Declaration {
        get {
            return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.Declaration) ? 1 : 0;
        }
    }
    public int TelDeclaration {
        get {
            return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.TEL) ? 1 : 0; 
        }
    }

    public int ActiveDeclaration {
        get {
            return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.Active) ? 1 : 0;
        }
    }

    public int ShowOpenGift {
        get {
            return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.ShowOpenGift) ? 1 : 0;
        }
    }

    public int SuperShowOpenGift  {
        get {

            return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.SuperGiftBoxClilider)?1:0; 
        }
    }

    public int GiftBoxClilider {
        get {

            return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.GiftBoxClilider) ? 1 : 0;
        }
    }
    /// <summary>
    /// 计费开始事件
    /// </summary>
    public static event EventResultWithPayItem OnBillingStart;
    /// <summary>
    /// 计费完成事件
    /// </summary>
    public static event EventResultWithPayItemResult OnBillingFinished;
    /// <summary>
    /// 登陆返回
    /// </summary>
    public static event EventResultForLogin loginCallBack;
    #region 变量
    /// <summary>
    /// 购买成功回调
    /// </summary>
    private EventResultWithPayItem successCallBack;
    /// <summary>
    /// 购买失败回调
    /// </summary>
    private EventResultWithPayItem failedCallBack;
    /// <summary>
    /// 当前请求购买索引
    /// </summary>
    private int currentPurchaseIndex = -1;
    /// <summary>
    /// 短代计费回调方法名
    /// </summary>
    private string smsCallResultMethodName = "SMSPurchaseResult";
    #endregion

    #region
    private static PGIAPManager m_pIns = null;
    /// <summary>
    /// 单件实体
    /// </summary>
    public static PGIAPManager sharedInstance {
        get {
            if (m_pIns == null) {
                // This name becomes the receiver name passed to the native Buy and Login calls.
                var _gameObject = new GameObject();
                _gameObject.name = "PGIAPManager";
                m_pIns = _gameObject.AddComponent<PGIAPManager>();
            }
            return m_pIns;
        }
    }

    private void Awake() {
        // A second copy destroys its whole GameObject, including any other components on it.
        if (m_pIns != null) {
            if (m_pIns != this) {
                Destroy(this.gameObject);
            }
            return;
        }
        m_pIns = this;
        DontDestroyOnLoad(this);
        // clearData wipes all PlayerPrefs on every start, before anything else reads them.
        if (clearData) {
            PlayerPrefs.DeleteAll();
        }
        if (showFps) {
            NGUITools.AddMissingComponent<ShowFPS>(this.gameObject);
        }
        InitSMSPayChannel();
    }

    #endregion

    #region 初始化短代计费道具数据

    /// <summary>
    /// 初始化短代计费道具数据
    /// </summary>	
    public void InitSMSPayChannel() {


        // Native codes 1 to 3 map onto YD, LT and DX. Any other int is stored unchanged, even if
        // no member matches it.
        MobileType = (Mobile_Type)CallJavaManager.Instance.GetPhoneUseMobileType();

        var _supportTel = SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.TEL);
    }
    #endregion

    #region   移动计费
    /// <summary>
    /// 购买物品触发函数
    /// </summary>
    /// <param name="typeIndex">Index.</param>
    /// <param name="success">成功回调.</param>
    /// <param name="failed">失败回调.</param>
    public void BuyItemTrigger(int typeIndex, EventResultWithPayItem success = null, EventResultWithPayItem failed = null, Action<bool> overCallback = null) {
        if (!sharedInstance.debugMode) {
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true);
        }
        if (ConfigManager.Instance.LogTD) {
            Debug.Log("BuyItemTrigger: typeIndex=" + typeIndex);
        }
        // Stored before the product lookup. It runs once, from PurchaseResultProc, and is then
        // cleared.
        _buyItemTriggerOverCallback = overCallback;

        BuyData product = DataManager.GetBuyDataByID(typeIndex);

        if (product == null) {

            if (ConfigManager.Instance.LogTD) {
                Debug.LogError("BuyItemTrigger: typeIndex=" + typeIndex + ", product is null.");
            }
            return;
        }

        // Only one purchase is tracked at a time. A new call replaces the index and callbacks of
        // any pending one.
        currentPurchaseIndex = typeIndex;
        successCallBack = success;
        failedCallBack = failed;
        if (OnBillingStart != null) {
            OnBillingStart(product);
        }

        // Debug mode settles at once, with debugIsFailed deciding the outcome, and skips native
        // billing and the wait HUD.
        if (debugMode) {
            if (debugIsFailed) {
                PurchaseResultProc(false, product);
            } else {
                PurchaseResultProc(true, product);
            }
            return;
        }
        Debug.Log($"BuyItemTrigger product:{product.ToString()}");
        CallJavaManager.Instance.Buy(product, gameObject.name, smsCallResultMethodName);


    }
    /// <summary>
    /// 购买的结果处理
    /// </summary>
    /// <param name="result">结果.</param>
    /// <param name="product">激活的付费商品.</param>
    private void PurchaseResultProc(bool result, BuyData product, string FailCode = "") {
        if (product == null) {
            if (ConfigManager.Instance.LogTD) {
                Debug.Log("PurchaseResultProc: product is null.");
            }
            return;
        }
        if (ConfigManager.Instance.LogTD) {
            Debug.Log("Unity PurchaseResult:" + result + ",product:" + product.Id);
        }
        // Both callbacks must be given. If either is null, neither fires, though OnBillingFinished
        // and the over callback still do.
        if (successCallBack != null && failedCallBack != null) {
            if (result) {
                if (!sharedInstance.debugMode) {
                    // Success is reported to native code before the game's own success callback
                    // runs.
                    CallJavaManager.Instance.PaySuccessByUserId(ProxyUser.Instance.UserId.ToString(), Common.GetReallyDeviceId());
                }
                successCallBack(product);
            } else {
                failedCallBack(product);
            }
        }
        if (OnBillingFinished != null) {
            OnBillingFinished(product, result, FailCode);
        }
        // After this reset, a late or repeated native result looks up index -1.
        currentPurchaseIndex = -1;
        successCallBack = null;
        failedCallBack = null;
        if (_buyItemTriggerOverCallback != null) {
            _buyItemTriggerOverCallback(result);
            _buyItemTriggerOverCallback = null;
        }
        // Closed in every outcome, including debug mode, where it was never opened.
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false, null);
    }

    private System.Action<bool> _buyItemTriggerOverCallback;

    /// <summary>
    /// 迷雾movie短代计费回调
    /// </summary>
    /// <param name="resultString">结果字符串SUCCESS;STANDARD_MONTH</param>
    public void SMSPurchaseResult(string resultString) {
        if (string.IsNullOrEmpty(resultString)) {
            Debug.Log("SMSPurchaseResult resultString is null");
            return;
        }
        // "SUCCESS;code" counts as success. A string without ';' throws on results[1] and is
        // treated as a failure with code -1, even when it starts with SUCCESS.
        string[] results = resultString.Split(';');

        bool status = false;
        string code = "-1";
        try {
            status = results[0].Equals("SUCCESS");
            code = results[1];
        } catch (Exception e) {
            status = false;
            code = "-1";
            Debug.LogError("Exception:" + e.Message + ",resultString:" + resultString);
        }
        Debug.Log("SMSPurchaseResult:" + status + ",code:" + code + ",currentPurchaseIndex:" + currentPurchaseIndex);
        BuyData product = DataManager.GetBuyDataByID(currentPurchaseIndex);

        if (product == null) {
            Debug.Log("SMSPurchaseResult: currentPurchaseIndex=" + currentPurchaseIndex + ", product is null.");
            return;
        }

        if (status) {
            PurchaseResultProc(true, product);
        } else {
            PurchaseResultProc(false, product, code);
        }
    }

    /// <summary>
    /// A null string throws inside the try and counts as a failure.
    /// </summary>
    public void LoginResult(string resultString) {
        bool status = false;
        try {
            status = resultString.StartsWith("SUCCESS");
        } catch (Exception e) {
            status = false;
            Debug.LogError("Exception:" + e.Message + ",resultString:" + resultString);
        }
        if (loginCallBack != null) {
            loginCallBack(status);
        }
    }

    public void Login() {
        CallJavaManager.Instance.Login(gameObject.name, "LoginResult");
    }
    #endregion



    #region WebView
    public void OpenWebView(string _url) {
        CallJavaManager.Instance.registCallback(this, "webViewCallBack");
        CallJavaManager.Instance.openUrl(_url);
    }

    private void webViewCallBack(string _param) {
        Debug.Log("webViewCallBack : " + _param);
        if (string.IsNullOrEmpty(_param)) {
            return;
        }
        // Opens the first HudType, in enum order, whose name occurs anywhere in the parameter. A
        // name contained in a longer one can therefore match first.
        foreach (HudType item in Enum.GetValues(typeof(HudType))) {
            if (_param.Contains(item.ToString())) {
                HudManager.Instance.OpenHud(item, false, null, true);
                break;
            }
        }
    }
    #endregion
}
