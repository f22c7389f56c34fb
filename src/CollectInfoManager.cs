/*
 * Reports analytics and purchase tracking to TalkingData from a singleton component that survives
 * scene loads. The static instance property creates the GameObject on first access, and Awake
 * keeps only one copy alive. Purchases arrive through PGIAPManager events: BuyStart generates an
 * order id and keeps it in a field, and BuyFinished either routes to BuyFailed or reports success
 * against that same id. Custom events go through TalkingDataEvent, which merges default device and
 * user keys with parameter names from DataManager configuration. onEvent sends them only when
 * CheckPlatformIsOK passes, which requires Android and enableTalkingData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CollectInfoManager : MonoBehaviour
{
    public bool enableLog = false;
    public bool enableTalkingData = true;

    private int TipBar_YPos = 20;
    private int TipBar_YDelta = 30;
    private bool TipBar_Show = true;

    private TDGAAccount _account;
    private float currentShowTime = 0.0f;


    private string OrderID = string.Empty;

    private static CollectInfoManager m_pIns = null;
    /// <summary>
    /// Log and CheckPlatformIsOK both read this property, so any static helper can create the
    /// manager object if none exists yet.
    /// </summary>
    public static CollectInfoManager instance
    {
        get
        {
            if (m_pIns == null)
            {
                GameObject mGameObject = new GameObject();
                mGameObject.name = "CollectInfoManager";
                m_pIns = mGameObject.AddComponent<CollectInfoManager>();
            }
            return m_pIns;
        }
    }

    void Awake()
    {
        // A second copy destroys its own GameObject and leaves the registered instance in place.
        if (m_pIns != null)
        {
            if (m_pIns != this)
            {
                Destroy(gameObject);
            }
            return;
        }

        m_pIns = this;
        DontDestroyOnLoad(this);
    }

    void OnEnable()
    {
        // The handlers are added here and removed in OnDisable, so they stay attached only while
        // the component is enabled and re-enabling adds no second subscription.
        PGIAPManager.OnBillingStart += BuyStart;
        PGIAPManager.OnBillingFinished += BuyFinished;
    }
    void OnDisable()
    {
        PGIAPManager.OnBillingStart -= BuyStart;
        PGIAPManager.OnBillingFinished -= BuyFinished;
    }

    void Start()
    {
        InitTalkingData();
    }

    void Update()
    {
        if (!CheckPlatformIsOK())
            return;
    }

    private void OnGUI()
    {
        if (!TipBar_Show)
            return;

        // The banner shows only while TalkingData is disabled. Once the accumulated time passes
        // 30, the flag is cleared and the banner stops for the rest of the run.
        currentShowTime += Time.deltaTime;
        if (currentShowTime > 30)
        { TipBar_Show = false; currentShowTime = 0; return; }
        if (!instance.enableTalkingData)
        {
            GUI.Box(new Rect(10, TipBar_YPos + TipBar_YDelta, 200, 25), "TalkingData is Close!!!");
        }
    }

    private void InitTalkingData()
    {
        if (!CheckPlatformIsOK())
            return;


        string key = string.Empty;
        key = ConfigManager.Instance.TalkingDataKey;

        // Any exception from the SDK is logged and swallowed. _account may then stay null, and
        // SetAccountName does nothing.
        try
        {
            Debug.LogError("TalkingData Init");
            TalkingDataGA.OnStart(key, CallJavaManager.Instance.GetTDAppChannel());
            _account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            SetAccountName();

            _account.SetAccountType(AccountType.ANONYMOUS);

            Debug.LogError("TalkingData Init Over");
        }
        catch (Exception ex)
        {
            Debug.LogError(ex != null ? ex.Message : "<null>");
        }
    }

    public void SetAccountName()
    {
        if (_account != null && ProxyUser.Instance.RecLogin != null)
        {

            // The name joins the user id, nickname and build flag with underscores. For example,
            // id 42 with nickname Foo in a DEV build gives 42_Foo_DEV.
            _account.SetAccountName(ProxyUser.Instance.UserId + "_" + ProxyUser.Instance.NickName + "_" + (ConfigManager.Instance.PRD ? "PRD" : "DEV"));

        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!CheckPlatformIsOK())
            return;

        // Pausing ends the session. Resuming runs the full init again, including a fresh account
        // setup.
        if (pause)
        {
            TalkingDataGA.OnEnd();
        }
        else
        {
            InitTalkingData();
        }
    }

    void OnApplicationQuit()
    {
        if (!CheckPlatformIsOK())
            return;

        TalkingDataGA.OnEnd();
    }

    /// <summary>
    /// {"a","b"} yields "a;b", and null yields an empty string.
    /// </summary>
    public static string StringArray2String(string[] strs)
    {
        string s = string.Empty;
        if (strs != null)
        {
            s += string.Join(";", strs);
        }
        return s;
    }
    public static void Log(string logInfo)
    {
        if (CollectInfoManager.instance.enableLog)
        {
            Debug.Log("CollectInfoManager>>>" + logInfo);
        }
    }

    private static bool CheckPlatAndStr(string[] strs, int Length = 0)
    {
        if (strs == null || strs.Length < Length)
            return false;
        return true;
    }


    public void BuyStart(BuyData _item)
    {
        Log("BuyStart:" + _item.ToString());

        // Prices are divided by 100 before reporting, so 600 is sent as 6, and the charge request
        // labels that amount CNY. This event goes out before the platform check below, but onEvent
        // applies the same check itself.
        TalkingDataEvent(global::TalkingDataEvent.RMB_Click, _item.Name, (_item.Price / 100f).ToString());

        // The id is kept in a field for BuyFinished, so a second BuyStart before the first
        // finishes replaces it.
        OrderID = CreateOrderID();

        if (!CheckPlatformIsOK())
            return;
        if (!PGIAPManager.sharedInstance.debugMode)
        {
            TDGAVirtualCurrency.OnChargeRequest(OrderID, _item.Name, ((float)_item.Price / 100f), "CNY", 0.0, CallJavaManager.Instance.GetTDAppChannel());
        }
    }


    public string CreateOrderID()
    {
        // Local time to the second, an underscore, then a random int from 100 to 999999, because
        // the int overload of Random.Range excludes its maximum.
        return string.Empty + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + UnityEngine.Random.Range(100, 1000000);
    }

    public void BuyFailed(BuyData _item, string ret)
    {
        Log("BuyFailed:" + _item.ToString());

        // Any result containing CANCEL counts as a cancellation. Otherwise the raw result goes out
        // as the third parameter. Both branches prefix the channel to the name and the price.
        if (ret.Contains("CANCEL"))
        {
            TalkingDataEvent(global::TalkingDataEvent.RMB_Cancel, CallJavaManager.Instance.GetTDAppChannel() + "_" + _item.Name, CallJavaManager.Instance.GetTDAppChannel() + "_" + (_item.Price / 100f).ToString());
        }
        else
        {
            TalkingDataEvent(global::TalkingDataEvent.RMB_Failed, CallJavaManager.Instance.GetTDAppChannel() + "_" + _item.Name, CallJavaManager.Instance.GetTDAppChannel() + "_" + (_item.Price / 100f).ToString(), ret);
        }
    }

    public void BuyFinished(BuyData _item, bool success, string code)
    {
        if (!success)
        {
            BuyFailed(_item, code);
            return;
        }

        TalkingDataEvent(global::TalkingDataEvent.User_Paying, _item.Name, (_item.Price / 100f).ToString());
        TalkingDataEvent(global::TalkingDataEvent.RMB_Finish, _item.Name, (_item.Price / 100f).ToString());

        // The flag is true when this item name was bought before. The NoRepeat event fires only
        // while it is false, and setting the key then limits that event to once per item name in
        // stored preferences.
        bool firstBuy = PlayerPrefs.GetInt(PlayerPrefsEnum.TD_BuyRMB + "_" + _item.Name, 0) > 0 ? true : false;
        if (!firstBuy)
        {
            TalkingDataEvent(global::TalkingDataEvent.RMB_Finish_NoRepeat, _item.Name, (_item.Price / 100f).ToString());
            PlayerPrefs.SetInt(PlayerPrefsEnum.TD_BuyRMB + "_" + _item.Name, 1);
        }

        if (!CheckPlatformIsOK())
            return;
       
        if (!PGIAPManager.sharedInstance.debugMode)
        {
            TDGAVirtualCurrency.OnChargeSuccess(OrderID);
        }
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        if (!PGIAPManager.sharedInstance.debugMode)
        {
            TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
        }
    }


    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
        TDGAItem.OnUse(item, itemNumber);
    }


    public static void TalkingDataEvent(global::TalkingDataEvent talkingEvent, string param1 = "", string param2 = "", string param3 = "")
    {
        System.Collections.Generic.Dictionary<string, string> dic = CollectInfoManager.GetDefaultParam();
       TalkingData _talkingData = DataManager.GetTalkingData(talkingEvent);
        if (_talkingData == null)
        {
            Debug.LogError("talkingData = null!!!");
            return;
        }

        // A once-only event is skipped when its flag is already stored. The flag is written after
        // onEvent, even when onEvent returned early off Android.
        if (_talkingData.OnlyReportOnce != 0)
        {
            if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.TalkingDataEvent_ + talkingEvent.ToString(), 0) != 0)
            {
                return; 
            }
        }

        // Config parameter names become keys, and an empty name drops that argument.
        // Dictionary.Add throws if a name repeats or matches a default key such as DeviceID.
        if (!string.IsNullOrEmpty(_talkingData.Param1))
            dic.Add(_talkingData.Param1, param1);
        if (!string.IsNullOrEmpty(_talkingData.Param2))
            dic.Add(_talkingData.Param2, param2);
        if (!string.IsNullOrEmpty(_talkingData.Param3))
            dic.Add(_talkingData.Param3, param3);

        onEvent(talkingEvent.ToString(), dic);

        if (_talkingData.OnlyReportOnce != 0)
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.TalkingDataEvent_+ talkingEvent.ToString(), 1);
        }
    }


    public static void User_Login(int userId, string userName)
    {
        System.Collections.Generic.Dictionary<string, string> dic = CollectInfoManager.GetDefaultParam();
        
    }

    static System.Collections.Generic.Dictionary<string, string> GetDefaultParam()
    {

        System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
        dic.Add("DeviceModel", string.Empty + UnityEngine.SystemInfo.deviceModel);
        dic.Add("DeviceID", string.Empty + TalkingDataGA.GetDeviceId());


        // Events sent before login carry only the device keys.
        if (ProxyUser.Instance.RecLogin != null)
        {
            dic.Add("UserId0", string.Empty + ProxyUser.Instance.UserId + "_" + ProxyUser.Instance.NickName);
        }

        return dic;
    }

    static void
    onEvent(string eventId, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        if (string.IsNullOrEmpty(eventId) || attributes == null)
            return;

        // In the editor, LogTD prints each event but skips device keys. The editor platform is not
        // Android, so events there are only logged and never sent.
        if (Application.isEditor && ConfigManager.Instance.LogTD)
        {

            Debug.Log("TD -> EventName : " + eventId);
            if (attributes != null)
            {
                foreach (KeyValuePair<string, string> pair in attributes)
                {
                    if (pair.Key == "DeviceType" || pair.Key == "DeviceModel" || pair.Key == "DeviceID")
                        continue;
                    Debug.Log("Param\t" + pair.Key + "\t : " + pair.Value);
                }
            }
        }

        if (!CheckPlatformIsOK())
            return;
        TalkingDataGA.OnEvent(eventId, attributes);

    }

    public static bool CheckPlatformIsOK()
    {
        if (!CollectInfoManager.instance.enableTalkingData)
            return false;

        if (Application.platform == RuntimePlatform.Android)
            return true;

        return false;
    }
}
