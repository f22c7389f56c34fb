using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bridge to the Android activity. Every call first checks Content; a null Content means no Android
/// player was found, and each method then takes its local fallback.
/// </summary>
public class CallJavaManager
{
    string TDAppChannel;
    string Version;
    int MobileType;
    #region Ins
    private static CallJavaManager m_pIns = null;
    #endregion

    #region 对外属性
    private AndroidJavaClass _agent;
    public AndroidJavaClass Agent { get { return _agent; } }
    private AndroidJavaObject _content;
    public AndroidJavaObject Content { get { return _content; } }
    #endregion

    #region 静态
    public static CallJavaManager Instance {
        get {
            if (m_pIns == null && m_pIns == null) {
                m_pIns = new CallJavaManager();
            }
            return m_pIns;
        }
    }
    #endregion

    #region public agent call
    public CallJavaManager() {
        TDAppChannel = string.Empty;
        MobileType = -1;
        // Off Android these lookups throw. The exception is swallowed so the manager is still
        // built, with Agent and Content left null.
        try {
            _agent = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _content = _agent.GetStatic<AndroidJavaObject>("currentActivity");
        } catch (Exception) {
        }
    }
    /// <summary>
    /// 购买商品
    /// </summary>
    /// <param name="_payItem">商品id.</param>
    /// <param name="_receiverName">回调类名.</param>
    /// <param name="_receiveMethod">回调方法.</param>
    public void Buy(BuyData _payItem, string _receiverName, string _receiveMethod) {
        if (Content != null) {
            // The native side answers by SendMessage to the named GameObject and method, so both
            // must still exist when the result arrives.
            Content.Call("Billing", _payItem.PayCode, _receiverName, _receiveMethod);
        } else {
            // No billing service here: it answers unpaid, through the callback the native side calls, on a coming frame.
            Loom.QueueOnMainThread(() => { GameObject receiver = GameObject.Find(_receiverName); if (receiver != null) receiver.SendMessage(_receiveMethod, "FAILED;-1"); });
        }
    }
    public void PaySuccessByUserId(string userId, string deviceId) {
        if (Content != null) {
            Content.Call("PaySuccessByUserId", userId, deviceId);
        }
    }

    public void Restore() {

    }
    public void Exit() {
        if (Content != null) {
            Content.Call("Exit");
        }
    }

    public int isMusicOn() {
        return -1;
    }

    public void More() {
        if (Content != null) {
            Content.Call("More");
        } else {
        }
    }

    /// <summary>
    /// Caches the first non-empty channel. An empty native answer is not cached, so the next call
    /// asks again.
    /// </summary>
    public string GetTDAppChannel() {
        if (!string.IsNullOrEmpty(TDAppChannel)) {
            return TDAppChannel;
        }
        if(Content != null) {
            TDAppChannel = Content.Call<string>("GetTDAppChannel");
        } else {
            TDAppChannel = "EditorTest";
        }
        return TDAppChannel;
    }

    /// <summary>
    /// Empty is returned both off device and when the native call fails. Because empty is not
    /// cached, each later call retries.
    /// </summary>
    public string GetVersion() {
        if (!string.IsNullOrEmpty(Version)) {
            return Version;
        }
        try {
            if (Content != null) {
                Version = Content.Call<string>("getVersionCode");
            } else {
                Version = string.Empty;
            }
        } catch {
            Version = string.Empty;
        }
        return Version;
    }
    /// <summary>
    /// 是否显示小数点
    /// </summary>
    /// <returns></returns>
    public bool hasSmallPointPay() {
        bool result = false;
        try {
            if (Content != null) {
                result = Content.Call<bool>("hasSmallPointPay");
            } else {
                string _tddata = Instance.GetTDAppChannel();
                if (_tddata == "4399") {
                    result = false;
                } else {
                    result = true;
                }
            }
        } catch {
            string _tddata = Instance.GetTDAppChannel();
            if (_tddata == "4399") {
                result = false;
            } else {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// 是否为腾讯渠道
    /// </summary>
    /// <returns></returns>
    public bool isTencentChannel() {
        bool result = false;
        try {
            if (Content != null) {
                result = Content.Call<bool>("isTencentChannel");
            } else {
                result = ConfigManager.Instance.IsTencentChannel;
            }
        } catch {
            result = ConfigManager.Instance.IsTencentChannel;
        }        
        return result;
    }

    /// <summary>
    /// IP Logo信息 
    /// </summary>
    /// <returns></returns>
    public bool hasIPLogo() {
        bool result = false;
        try {
            if (Content != null) {
                result = Content.Call<bool>("hasIPLogo");
            } else {
                result = ConfigManager.Instance.HaveIp;
            }
        } catch {
            result = ConfigManager.Instance.HaveIp;
        }
        return result;
    }

    /// <summary>
    /// The native int is cast to TencentPlatform without a check, so a value outside the enum
    /// passes through unchanged.
    /// </summary>
    public TencentPlatform IsTencentLogin() {
        TencentPlatform result = TencentPlatform.None;
        try {
            if (Content != null) {
                result = (TencentPlatform)Content.Call<int>("IsAutoLogin");
            } else {
                result = TencentPlatform.None;
            }
        } catch {
            result = TencentPlatform.None;
        }
        return result;
    }
    /// <summary>
    /// True only means the native call was made without error, not that the login succeeded. The
    /// same holds for WXLogin, YKLogin and TencentUserLogout.
    /// </summary>
    public bool QQLogin() {
        try {
            if (Content != null) {
                Content.Call("QQLogin");
                return true;
            } else {
                return false;
            }
        } catch {
            return false;
        }
    }

    public bool WXLogin() {
        try {
            if (Content != null) {
                Content.Call("WXLogin");
                return true;
            } else {
                return false;
            }
        } catch {
            return false;
        }
    }

    public bool YKLogin() {
        try {
            if (Content != null) {
                Content.Call("YKLogin");
                return true;
            } else {
                return false;
            }
        } catch {
            return false;
        }
    }

    public bool TencentUserLogout() {
        try {
            if (Content != null) {
                Content.Call("letUserLogout");
                return true;
            } else {
                return false;
            }
        } catch {
            return false;
        }
    }
    /// <summary>
    /// 百度联盟广告接口， 征婚前调用
    /// </summary>
    public void onPauseShowAD() {
        try {
            if (Content != null) {
                Content.Call("onPauseShowAD");
            } else {
            }
        } catch {
        }
    }

    /// <summary>
    /// 百度联盟广告接口，出自动伐木的加载界面调用
    /// </summary>
    public void onLoadingShowAD() {
        try {
            if (Content != null) {
                Content.Call("onLoadingShowAD");
            } else {
            }
        } catch {
        }
    }

    public void hidePauseAD() {
        try {
            if (Content != null) {
                Content.Call("hidePauseAD");
            } else {
            }
        } catch {
        }
    }

    /// <summary>
    /// 百度联盟广告接口，获取手机网络类型，1-移动 2-联通 3-电信
    /// </summary>
    /// <returns></returns>
    public int GetPhoneUseMobileType() {
        // -1 marks the value as not yet fetched. Any other value, including an unexpected one from
        // native code, is cached for the session.
        if (MobileType != -1) {
            return MobileType;
        }
        if (Content != null) {
            // This native call is outside any try, so a failure here propagates to the caller.
            MobileType = Content.Call<int>("GetPhoneUseMobileType");
        } else {
            // Off device the type defaults to 1, which PGIAPManager maps to Mobile_Type.YD.
            MobileType = 1;
        }
        return MobileType;
    }
    /// <summary>
    /// 百度联盟 显示暂停界面广告
    /// </summary>
    public void ShowBaiduPause() {
        try {
            if (Content != null) {
                Content.Call("ShowBaiduPause");
            }
        } catch (Exception e) {
            Debug.Log(e?.Message);
        }
    }

    /// <summary>
    /// Off device, and on any native failure, the login is reported straight to PGIAPManager as
    /// SUCCESS.
    /// </summary>
    public void Login(string _receiverName, string _receiveMethod) {
        try {
            if (Content != null) {
                Content.Call("Login", _receiverName, _receiveMethod);
            } else {
                PGIAPManager.sharedInstance.LoginResult("SUCCESS");
            }
        } catch (Exception e) {         
            Debug.Log(e?.Message);
            PGIAPManager.sharedInstance.LoginResult("SUCCESS");
        }
    } 

    /// <summary>
    /// Returns false for the PingCe channel and true off device. On device it returns true only
    /// when the first package signature's hashCode is in the list in check.
    /// </summary>
    public bool IsCorrect() {
        // 屏策渠道不校验
        if (GetTDAppChannel().Equals("PingCe")) {
            return false;
        }
        if (Content != null) {
            // The hashCode field keeps the last value read, so after one match later calls skip
            // the package lookup.
            if (check(hashCode)) {
                return true;
            }
            AndroidJavaObject packageManager = Content.Call<AndroidJavaObject>("getPackageManager");
            String packageName = Content.Call<string>("getPackageName");
            int GET_SIGNATURES = packageManager.GetStatic<int>("GET_SIGNATURES");
            AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
            AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
            // Only the first signature is checked. A missing or empty signature array counts as a
            // mismatch.
            if (signatures != null && signatures.Length > 0) {
                hashCode = signatures[0].Call<int>("hashCode");
                Debug.Log("获取到的hashCode：" + hashCode);
                return check(hashCode);
            }
            return false;
        }
        return true;
    }
    private int hashCode;
    /// <summary>
    /// Compares against a fixed list. The parameter shadows the field of the same name.
    /// </summary>
    private bool check(int hashCode) {
        int[] arr = { -1897326800, -2020137424 };
        foreach (int value in arr) {
            if (value == hashCode) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hands the native web view the GameObject name and method it reports to.
    /// </summary>
    public void registCallback(MonoBehaviour _receiver, string _receiveMethod) {
        try {
            if (Content != null) {
                Content.Call("InitWebView", _receiver.gameObject.name, _receiveMethod);
            }
        } catch (Exception e) {
            Debug.Log(e?.Message);
        }
    }

    public void openUrl(string _url) {
        try {
            if (Content != null) {
                Content.Call("OpenURL", _url);
            }
        } catch (Exception e) {
            Debug.Log(e?.Message);
        }
    }

    public void MoreGame() {
        if (Content != null) {
            Content.Call("moreGame");
        }
    }
    /// <summary>
    /// 破解检查
    /// </summary>
    public void CheckHasPoJie() {
        // Stops at the first listed package that the native side reports as installed. Any
        // exception ends the scan silently.
        try {
            if (Content != null) {

                foreach (var item in new List<string> { "com.thirdmoney.crack" ,
"com.paojiao.youxia" ,
"com.saitesoft.gamecheater" ,
"org.sbtools.master" ,
"org.sbtools.gamehack" ,
"idv.aqua.bulldog" ,
"com.zhangkongapp.joke.bamenshenqi" ,
"com.xiongmaoxia.gameassistant" ,
"com.uucun113393.android.cms" ,
"com.paojiao.backupmanager" ,
"com.muzhiwan.gamehelper.memorymanager" ,
"com.lizimodifier" ,
"com.joke.bamenzhushou" ,
"com.huluxia.gametools" ,
"com.guangsu.browser" ,
"com.cih.gamecih2" ,
"com.android.xxx" ,
"cn.mc1.sq" ,
"catch_.me_.if_.you_.can_" ,
"com.xxAssistant" ,
"com.huang.hl" ,
"com.huati" ,
"com.cyjh.gundam" ,
"com.huati" ,
"com.igamecool" ,
"com.iplay.assistant" ,
"com.oozhushou" ,
"com.touch18.tools" ,
"com.work.kyo.fuzhu" ,
"com.youxi.market2"}) {
                    if (Content.Call<bool>("HasApk", item)) {
                        var _appName = Content.Call<string>("GetAppName", item);
                        break;
                    }
                }
            }
        } catch {
        }
    }
    #endregion
}
