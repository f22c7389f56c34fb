/*
 * Keeps a single persistent MonoBehaviour of build and debug settings edited in the inspector,
 * plus values read at startup from the native side through CallJavaManager. Awake splits the
 * native version string into Version and SonVersion, records channel flags and the screen size,
 * and keeps the first instance while destroying later ones. Entries in TalkingDataKeys supply the
 * analytics key, the production HTTP path and the web protocol version by matching their
 * GameVersion against Version. Instance finds or creates the object on demand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConfigManager : MonoBehaviour
{
    public bool _destroy = false;
    public string Version = "0.9.3";
    public string SonVersion = "1.1.1";
    /// <summary>
    /// Filled by GlobalVersion on its first read; later changes to Version or SonVersion do not
    /// update it after that.
    /// </summary>
    private string _globalVersion = string.Empty;

    public int Width;
    public int Height;

    /// <summary>
    /// Set by the Awake of the first instance. The Instance getter also reads it back from the
    /// found or created object.
    /// </summary>
    public static ConfigManager _instance = null;

    public bool PRD;

    public bool GetServerListByNetwork;

    public bool CDNFast;

    public bool UseLocalData;
    //中文movesync
    public MoveSyncChineseType MoveSyncChineseType;

    public bool GuideOpen = true;

    public bool SystemAllOpen = true;

    public bool NotNetworkAlsoExcited = true;

    public bool UnlockAllLevel = true;
    public int TestLevel = 1;

    public AwardTipParam AwardTipParam;

    public bool HideDevGuiPanel;
    public int TestPlotId;
    public bool JumpPlot = false;
    public int TestUserLevel;
    public int AttackTest = 0;
    public int HealthTest = 0;
    public bool ShowLoadTime;
    public bool SkillTest;
    public bool CancleVersionCheck;
    public bool MaxAttackRange;
    public bool WebServerMonitor = true;
    public byte TestCharacterId;
    public int TestWeaponId;
    public int TestSkinId;

    public bool CanPopHuoDongGongGao = true;
    public bool CanPopDailyAward = true;

    public int _testGiftBagWuGongId;
    public List<int> TestEquipWuGong;

    public string HttpPathForDev = "http://203.0.113.35:2345/";
    public string TestDeviceId;
    public bool PhotonLog;
    public string TestServerTime;

    public byte[] TestPvpRobots;
    public byte[] TestPvpMyTeams;
    public int[] TestPvpRobotsAI;

    public bool ShowFpsFrame = true;

    public bool PhoneChangeDeviceIdInterface;

    public ConfigManager()
    {
    }

    #region 3vs3相关
    public bool MatchReallyMan;
    public byte[] Test3vs3MyTeams;
    public Vector3 Test3vs3MyTeamGFX;
    public byte[] Test3vs3TheirTeams;
    public Vector3 Test3vs3TheirTeamGFX;
    public bool Cancle3vs3AttackRate;
    public bool Cancle3vs3HealthRate;
    #endregion

    /// <summary>
    /// 检测使用猎魂卡
    /// </summary>
    public bool UnlockCardTest;
    public List<TalkingDataKeys> TalkingDataKeys;
    public bool HaveIp;
    public bool LogTD;
    public bool IsTencentChannel;
    public bool HasSmallPointPay;
    private TencentListener _tencentListener;
    void Awake()
    {
        // A native version with more than three dot-separated parts is split: for example
        // "1.2.3.4.5" gives Version "1.2.3" and SonVersion "4.5". With three parts or fewer, the
        // inspector defaults stay.
        string[] values = Util.GetStringArrayFromString(CallJavaManager.Instance.GetVersion(), '.');
        if (values != null && values.Length > 3)
        {
            Version = string.Empty;
            SonVersion = string.Empty;
            for (int i = 0; i < values.Length ; i++)
            {
                if (i <= 2)
                {
                    if (i != 2)
                        Version += values[i] + ".";
                    else
                        Version += values[i];
                }
                else
                {
                    if (i != (values.Length - 1))
                        SonVersion  += values[i] + ".";
                    else
                        SonVersion += values[i];
                }
            }
        }

        HaveIp = CallJavaManager.Instance.hasIPLogo();
        IsTencentChannel = CallJavaManager.Instance.isTencentChannel();
        HasSmallPointPay = CallJavaManager.Instance.hasSmallPointPay();
        Width = Screen.width; ;
        Height = Screen.height;
        _destroy = false;
        // DontDestroyOnLoad runs before the duplicate check, so it also runs on an object that is
        // destroyed right after.
        DontDestroyOnLoad(gameObject);
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            // This flag stops Start on a duplicate from triggering the test plot a second time.
            _destroy = true;
        }
        else
        {
            _instance = this;
            AddListener();

            if (ShowFpsFrame)
                ShowFPS.Instance.None();
        }

        // The listener object is created even on a duplicate. As a child, it goes away with the
        // destroyed parent.
        GameObject tg = new GameObject();
        _tencentListener = tg.AddComponent<TencentListener>();
        tg.name = "TencentListener";
        tg.transform.parent = transform;
        _tencentListener.Init();
    }

    void Start()
    {
        // Start runs after every Awake, so PlotManager can be used here. A TestPlotId of 0 means
        // no test plot.
        if (!_destroy && TestPlotId != 0)
        {
            PlotManager.Instance.TriggerPlot(TestPlotId, null, string.Empty);
        }
    }

    public void AddListener()
    {
        // The message is keyed by the string name of the enum value. Only the instance that Awake
        // keeps subscribes.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.FIGHT_MODE_GAME_START.ToString(), OnFightModeGameStart);
    }

    public static ConfigManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObject = null;
                // When no instance has registered yet, the getter looks up the object by name. If
                // none exists it creates one, and AddComponent runs Awake, which sets _instance.
                gameObject = GameObject.Find("ConfigManager___");
                if (gameObject == null)
                {
                    gameObject = new GameObject("ConfigManager___");
                    gameObject.AddComponent<ConfigManager>();
                }
                _instance = gameObject.GetComponent<ConfigManager>();
            }
            return _instance;
        }
    }

    #region moveSync语言

    public MoveSyncType MoveSyncType
    {
        get
        {
            // The cast relies on the two enums sharing numeric values.
            return (MoveSyncType)MoveSyncChineseType;
        }
    }

    #endregion

    public string GlobalVersion
    {
        get
        {
            if (string.IsNullOrEmpty(_globalVersion))
            {
                _globalVersion = Version + "." + SonVersion;
            }
            return _globalVersion;
        }
    }

    public int TestGiftBagWuGongId
    {
        get
        {
            return _testGiftBagWuGongId;
        }
        set
        {
            _testGiftBagWuGongId = value;
        }
    }

    public void OnFightModeGameStart()
    {
    }

    public string TalkingDataKey
    {
        get
        {
            // The first entry whose GameVersion equals Version wins. With no match the key is an
            // empty string.
            for (int i = 0; i < this.TalkingDataKeys.Count; i++)
            {
                if (this.TalkingDataKeys[i].GameVersion == Version)
                {
                    return this.TalkingDataKeys[i].Key;
                }
            }
            return string.Empty;
        }
    }

    public string HttpPath
    {
        get
        {
            // Outside production, the dev path is returned without looking at the list. In
            // production a version without a match gets an empty string.
            if (PRD == false)
                return HttpPathForDev;

            for (int i = 0; i < this.TalkingDataKeys.Count; i++)
            {
                if (this.TalkingDataKeys[i].GameVersion == Version)
                {
                    return this.TalkingDataKeys[i].HttpPath;
                }
            }
            return string.Empty;
        }
    }

    public string WebProtocolVersion
    {
        get
        {
            for (int i = 0; i < this.TalkingDataKeys.Count; i++)
            {
                if (this.TalkingDataKeys[i].GameVersion == Version)
                {
                    return this.TalkingDataKeys[i].WebProtocolVersion;
                }
            }
            // "02" is returned when no entry matches Version.
            return "02";
        }
    }

    public TencentListener TencentListener
    {
        get
        {
            return _tencentListener;
        }
    }

    public string GetPlatform()
    {
        // The platform depends only on HaveIp: tencent when it is set, otherwise android.
        if (HaveIp)
            return PlatformType.tencent.ToString();
        return PlatformType.android.ToString();
    }
}
