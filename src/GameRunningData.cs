/*
 * Keeps one persistent scene object that drives per-frame game logic and holds shared session
 * flags. Each Update advances a running clock, ticks the game managers, fires due timers queued by
 * Timer, reads editor debug keys, and ends a timed slow-motion set by SetTimeScale. It also opens
 * the event and daily-award popups once their flags are set. Scene changes go through
 * StartLoadLevel or StartLoadLevelAsync, which store the target in _loadLevel and clear tweens
 * before loading. Load and LoadAdvance cache Resources loads by path, and ClearResourcePool
 * empties the plain cache and trims the level-sorted advance cache.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameRunningData : MonoBehaviour
{
    public bool GongGaoPop;
    public bool JustGetServerControl = false;
    public bool JustCanPopDailyAward;
    public bool InitGameScript;
    private bool _attackNormalAllDis;
    public FightModeType ClickBattleFightModeType = FightModeType.SingleTest;
    public bool AttackNormalAllDis
    {
        get
        {
            return _attackNormalAllDis;
        }
        set
        {
            _attackNormalAllDis = value;
        }
    }


    /// <summary>
    /// Finds or creates the GameRunningData object on first access and runs Init on it. Init is
    /// guarded by _init, so the later call from Start does nothing. AddComponent runs Awake at
    /// once, which sets instance before the assignment here.
    /// </summary>
    public static GameRunningData Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject gameRunningData = GameObject.Find("GameRunningData");
                if (gameRunningData != null)
                {
                    instance = gameRunningData.GetComponent<GameRunningData>();
                    if (instance == null)
                    {
                        instance = gameRunningData.AddComponent<GameRunningData>();
                    }
                }
                else
                {
                    gameRunningData = new GameObject("GameRunningData");
                    instance = gameRunningData.AddComponent<GameRunningData>();
                }
                instance.Init();
            }
            return instance;
        }
    }
    private static GameRunningData instance;
    private bool _init;
    private float _timing;
    /// <summary>
    /// Pending timers keyed by the id Timer returns. Ids start at 1, so 0 is never a live key.
    /// </summary>
    private Dictionary<int, InvokeTimerCallback> _timerCallbacks = new Dictionary<int, InvokeTimerCallback>();
    private bool _enterMainMenu;
    public bool EnterMainMenu
    {
        get
        {
            return _enterMainMenu;
        }
        set
        {
            _enterMainMenu = value;
        }
    }
    public bool LastGameFailed;
    public int JustPassChapterId;
    private bool _huodongPop;
    public List<NewItemStruct> FightRewards = null; // 保存最近一次的战斗的战利品
    public bool AttachRewardPop = true;     // 防止弹出连续弹出战利品

    public bool InitSceneLateGC = true;     // 场景切换后，触发GC

    public HudType BattleToMainHud;
    /// <summary>
    /// Latch for the Escape key: it stays true while Escape is up, so a held key acts only on the
    /// frame it goes down.
    /// </summary>
    private bool canExit = true;
    public List<Sprite> ChangeBattlePreloadSprites = new List<Sprite>();

    /// <summary>
    /// Runs once per instance, because _init is set only at the end. It resets the clock, the timer
    /// table and the time-scale state, and starts the proxy and static-data services.
    /// </summary>
    public void Init(bool force = false)
    {
        if (_init) return;

        GuideManager.Instance.None();
        FailGuide.Instance.None();
        _timing = 0;
        _timerCallbacks = new Dictionary<int, InvokeTimerCallback>();
        _timerCallbackIndex = 0;
        WebServerMonitor.Instance.None();
        ProxyPath.Instance.Init();
        ProxyManager.Instance.Init();
        PhotonSocket.Instance.None();
        ProxyGameStaticData.Instance.Init();
        if (DataManager.PlotDialogData.Objects.Count == 1)
        {
        }


        InitSetTimeScale();
        LastGameFailed = false;
        FightRewards = null;
        _init = true;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {


        }
        else
        {

        }
    }

    /// <summary>
    /// Closes the socket connection and ends the static-data proxy when the application exits.
    /// </summary>
    private void OnApplicationQuit()
    {
        PhotonSocket.Instance.Disconnect();
        ProxyGameStaticData.Instance.End();
    }

    /// <summary>
    /// Marks the object to survive scene loads, then keeps only the first instance: a later copy
    /// destroys its own GameObject and returns before claiming the singleton.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Per-frame order: advance the clock, tick the managers, fire at most one due timer, read the
    /// debug keys, then count down any time-scale override. Timers therefore see this frame's
    /// clock.
    /// </summary>
    private void Update()
    {
        // Time.deltaTime is scaled by Time.timeScale, so Timer delays run in scaled time and stop
        // while the scale is 0.
        _timing += Time.deltaTime;
        GuideManager.Instance.Update();
        ProxyManager.Instance.Update();
        FightManager.Instance.Update();
        PlotManager.Instance.Update();
        ProxyUser.Instance.Update();
        TimerLogic();
        TestLogic();
        SetTimeScaleLogic();

        // Opens the event popup once per session, in the Level scene, when the notice system is
        // unlocked. The flags are cleared only when OpenHud returns the popup, so a failed open is
        // retried next frame.
        if (JustGetServerControl && !_huodongPop && Instance.GetLoadedLevelName() == SceneName.Level.ToString()
            && SystemUtil.IsUnlockSystem(SystemType.GongGaoSystem))
        {
            HudHuoDongPop hud = HudManager.Instance.OpenHud(HudType.HudHuoDongPop) as HudHuoDongPop;
            if (hud != null)
            {
                hud.SetData(ProxyUser.Instance.RecServerControl.HuoDong, () => Common.PopNormalGift());
                JustGetServerControl = false;
                _huodongPop = true;
            }
        }

        // The daily award needs the Level scene, no running fight, no reward taken this week, and
        // a flag below Common.WeekRewardDayth. JustCanPopDailyAward is cleared even when the
        // config blocks the popup, so each request is checked once.
        if (JustCanPopDailyAward && Instance.GetLoadedLevelName() == SceneName.Level.ToString()
            && FightManager.Instance.CurFightMode == null && !ProxyUser.Instance.RecLogin.UserInfo.WeekLoginHasReward
            && ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag < Common.WeekRewardDayth && SystemUtil.IsUnlockSystem(SystemType.DailyAwardSystem))
        {
            if (ConfigManager.Instance.CanPopDailyAward)
                HudManager.Instance.OpenHud(HudType.HudDailyAward);
            JustCanPopDailyAward = false;
        }

        EscapeLogic();
    }
    /// <summary>
    /// 按下Esc之后的处理
    /// </summary>
    public void EscapeLogic()
    {
        // GetKey is true on every frame the key is held, and canExit turns that into one action
        // per press. The Test scene ignores Escape, but the latch still resets.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (canExit && Application.loadedLevelName != SceneName.Test.ToString())
            {
                bool huDie = false;
                // Outside guides and plots the press first tries CloseNestHud.
                // CallJavaManager.Exit is called only when that returns false or a guide or plot
                // is running.
                if (!GuideManager.Instance.Guiding && !PlotManager.Instance.IsPlotting && HudManager.Instance.CloseNestHud())
                {
                    huDie = true;
                }
                if (!huDie)
                {
                    CallJavaManager.Instance.Exit();
                }
            }
            canExit = false;
        }
        else
        {
            canExit = true;
        }
    }

    /// <summary>
    /// Debug keys are read only in the editor. Some keys reach more than one block: Shift+H also
    /// triggers plot 300001, and Shift+D both ends a single test fight as lost and sends a login
    /// notification.
    /// </summary>
    private void TestLogic()
    {
        if (!Application.isEditor) return;
        // Hold Shift+H and press a digit from 1 to 9 to add a buff to the controlled role. The
        // parameter string format belongs to BuffFactory.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.H))
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffFixedBody, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffFixedBody, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffInvincible, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffInvincible, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffAddSpeed, "99999;0;50");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffAddSpeed, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffReduceSpeed, "99999;0;50");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffReduceSpeed, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffAddHealth, "99999;0;10;0.2");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffAddHealth, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffPoison, "99999;0;10;0.2");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffPoison, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffBaTi, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffBaTi, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffVertigo, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffVertigo, param, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffGanDian, "99999;0;10;0.2");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffPoison, param, true);
            }
        }

        // Shift+S ends the current single test fight as won, and Shift+D as lost. The type test
        // keeps the cast from running in other fight modes.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.S) && FightManager.Instance.CurFightMode is FightModeSingleTest)
        {
            (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.LevelMode.GameOver(true);
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.D) && FightManager.Instance.CurFightMode is FightModeSingleTest)
        {
            (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.LevelMode.GameOver(false);
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.G))
        {
            GuideManager.Instance.TriggerGuide(108, true);
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.H))
        {
            PlotManager.Instance.TriggerPlot(300001);
        }

        // With the winner-then-loser argument order used in LoginScript, Shift+J reports a robot
        // PVP fight won by the current user and Shift+L one lost. Shift+K and Shift+M put the
        // current user first or second in a JiFenShai result.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.J))
        {
            ProxyRoom.Instance.ReqPvpRobotBattleResult(11665, ProxyUser.Instance.UserId, 11665, FightOverType.DisConnnectOver);
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.K))
        {
            ProxyRoom.Instance.ReqJiFenShaiResult(ProxyUser.Instance.UserId, 12209, true);
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.L))
        {
            ProxyRoom.Instance.ReqPvpRobotBattleResult(11665, 11665, ProxyUser.Instance.UserId, FightOverType.DisConnnectOver);
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.M))
        {
            ProxyRoom.Instance.ReqJiFenShaiResult(12209, ProxyUser.Instance.UserId, true);
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.N))
        {
            // Shift+N clears the saved DianZanList preference.
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.DianZanList.ToString(), string.Empty, false);
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.B))
        {
            HudSingle hud = HudManager.Instance.GetHud(HudType.HudSingle) as HudSingle;
            if (hud != null)
            {
                hud.Invoke_ChangeControlMember();
            }
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.C))
        {
            ServerTime.Instance.TriggerRequestServerTime();
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.V))
        {
            HudManager.Instance.CloseNestHud();
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Q))
        {
            // Works like Escape, but asks for confirmation before calling Application.Quit.
            if (Application.loadedLevelName != SceneName.Test.ToString())
            {
                bool huDie = false;
                if (!GuideManager.Instance.Guiding && !PlotManager.Instance.IsPlotting && HudManager.Instance.CloseNestHud())
                {
                    huDie = true;
                }
                if (!huDie)
                {
                    HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, HudDialog.QuitApplication, delegate()
                    {
                        Application.Quit();
                    }, null, "退出", "取消");
                }
            }
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Z))
        {
        }

        // T alone, without Shift, sends a login notification. Shift+F, Shift+D and Shift+X send
        // other codes.
        if (Input.GetKeyDown(KeyCode.T))
        {
            ConfigManager.Instance.TencentListener.OnLoginNotify("-1");
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F))
        {
            ConfigManager.Instance.TencentListener.OnLoginNotify("7");
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.D))
        {
            ConfigManager.Instance.TencentListener.OnLoginNotify("2");
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.X))
        {
            ConfigManager.Instance.TencentListener.OnLoginNotify("0");
        }
    }

    /// <summary>
    /// Broadcast messages are sent on the fixed timestep rather than on each rendered frame.
    /// </summary>
    private void FixedUpdate()
    {
        MsgBroadcastSender.Instance.Update();
    }

    /// <summary>
    /// Target scene shared by both loaders. A delayed Invoke reads it only when it fires, so a
    /// second request made before then changes the scene the first one loads.
    /// </summary>
    private string _loadLevel;

    /// <summary>
    /// Returns null when that scene is already loaded and force is false, and also when delay is
    /// non-zero. In that case Invoke calls LoadLevelAsync by name and its AsyncOperation is
    /// discarded, so renaming that method breaks the delayed path.
    /// </summary>
    public AsyncOperation StartLoadLevelAsync(string levelName, float delay = 0, bool force = false)
    {
        ProxyManager.Instance.Init();
        if (!force && Instance.GetLoadedLevelName() == levelName)
            return null;

        _loadLevel = levelName;
        if (delay == 0)
        {
            return LoadLevelAsync();
        }
        else
        {
            Invoke("LoadLevelAsync", delay);
            return null;
        }
    }

    /// <summary>
    /// Makes the same checks as StartLoadLevelAsync, but loads synchronously and always returns
    /// null.
    /// </summary>
    public AsyncOperation StartLoadLevel(string levelName, float delay = 0, bool force = false)
    {
        ProxyManager.Instance.Init();
        Debug.Log("开始切换场景");
        if (!force && Instance.GetLoadedLevelName() == levelName)
            return null;

        _loadLevel = levelName;
        if (delay == 0)
        {
            LoadLevel();
            return null;
        }
        else
        {
            Invoke("LoadLevel", delay);
            return null;
        }
    }

    public AsyncOperation LoadLevelAsync()
    {
        // Clears DOTween's tweens before the scene is replaced; LoadLevel does the same.
        DOTween.Clear(false);
        return Application.LoadLevelAsync(_loadLevel);
    }

    public void LoadLevel()
    {
        DOTween.Clear(false);
        Application.LoadLevel(_loadLevel);
    }

    public string GetLoadedLevelName()
    {
        return Application.loadedLevelName;
    }

    /// <summary>
    /// 清空缓存
    /// </summary>
    public void ClearData()
    {
        // Closes and clears HUDs, characters, the pool, pending timers and the list of in-flight
        // request types. Timer ids keep counting from the last one issued.
        HudManager.Instance.CloseAllHud();
        HudManager.Instance.ClearAllHud();
        CharacterManager.Instance.ClearCharacter();
        PoolManager.Instance.Clear();
        _timerCallbacks.Clear();
        ReqWebBase.RequestingMsgTypes.Clear();
    }

    public void DisConnect()
    {
        // Like ClearData, but it ends ProxyManager and leaves timers, characters and request types
        // in place.
        HudManager.Instance.CloseAllHud();
        HudManager.Instance.ClearAllHud();
        ProxyManager.Instance.End();
        PoolManager.Instance.Clear();
    }

    #region 用这个开启定时器 ----所有需要的都可以用这个 特别是在延时显示界面的时候需要

    /// <summary>
    /// Last id handed out by Timer. Only Init resets it and ClearData does not, so a cleared id is
    /// not reused later in the run.
    /// </summary>
    public int _timerCallbackIndex = 0;

    /// <summary>
    /// Returns 0 and does nothing for a null callback, and runs the callback at once and returns 0
    /// when time is 0. Otherwise it schedules the callback at _timing + time and returns a new id
    /// for RemoveTimer. Example: at _timing 10, a call with 2.5 fires on the first Update whose
    /// clock reaches 12.5. A negative time fires on the next Update.
    /// </summary>
    public int Timer(float time, Callback callback)
    {
        if (callback == null)
        {
            return 0;
        }
        if (time == 0)
        {
            callback();
            return 0;
        }

        InvokeTimerCallback obj = new InvokeTimerCallback();
        obj.CallbackTime = _timing + time;
        obj.Callback = callback;
        _timerCallbackIndex++;
        _timerCallbacks.Add(_timerCallbackIndex, obj);
        return _timerCallbackIndex;
    }

    /// <summary>
    /// Ids that are unknown or have already fired are ignored.
    /// </summary>
    public void RemoveTimer(int index)
    {
        if (_timerCallbacks.ContainsKey(index))
        {
            _timerCallbacks.Remove(index);
        }
    }

    /// <summary>
    /// Fires at most one timer per call: the first due entry found while enumerating, or a null
    /// entry, which is just removed. The removal waits until after the loop because a Dictionary
    /// can't change while it is enumerated. A key of 0 means nothing was found, which works because
    /// ids start at 1.
    /// </summary>
    public void TimerLogic()
    {
        int key = 0;
        InvokeTimerCallback _temp = null;
        foreach (KeyValuePair<int, InvokeTimerCallback> kvp in _timerCallbacks)
        {
            InvokeTimerCallback obj = kvp.Value;
            if (obj != null)
            {
                if (_timing >= obj.CallbackTime)
                {
                    key = kvp.Key;
                    _temp = kvp.Value;
                    break;
                }
            }
            else
            {
                key = kvp.Key;
                break;
            }
        }

        if (key != 0)
        {
            if (_temp != null)
            {
                _temp.Callback();
            }
            _timerCallbacks.Remove(key);
        }
    }
    #endregion

    /// <summary>
    /// Scaled time elapsed since the current override started; it is compared with _timeScaleTime.
    /// </summary>
    private float _timeScaleTiming;
    private float _timeScaleTime;
    /// <summary>
    /// True while a SetTimeScale override is counting down.
    /// </summary>
    private bool _settingTimeScale;


    /// <summary>
    /// 设置时间层级，默认为1
    /// </summary>
    private int _curSetTimeScaleLevel = 1;

    private void InitSetTimeScale()
    {
        _timeScaleTiming = 0;
        _settingTimeScale = false;
    }

    /// <summary>
    /// Applies timeScale for time seconds of scaled time. While an override is active, a call with
    /// a lower level is ignored, and an equal or higher level replaces it and restarts the count.
    /// Example: after SetTimeScale(0.2f, 1, 2), SetTimeScale(0.5f, 1, 1) does nothing. The first
    /// override lasts about 5 real seconds, because deltaTime is scaled by 0.2.
    /// </summary>
    public void SetTimeScale(float timeScale = 1, float time = 0, int level = 1)
    {
        if (_settingTimeScale && level < _curSetTimeScaleLevel)
        {
            return;
        }

        _timeScaleTiming = 0;
        _settingTimeScale = true;
        _curSetTimeScaleLevel = level;
        _timeScaleTime = time;
        Time.timeScale = timeScale;
    }
    /// <summary>
    /// 时间缩放计时，到时后恢复正常速度
    /// </summary>
    private void SetTimeScaleLogic()
    {
        // With a time of 0 the override ends on the next Update. With a scale of 0 deltaTime stays
        // 0, so only EndSetTimeScale ends it.
        if (_settingTimeScale)
        {
            _timeScaleTiming += Time.deltaTime;
            if (_timeScaleTiming >= _timeScaleTime)
                EndSetTimeScale();
        }
    }

    /// <summary>
    /// Restores normal speed and drops the priority back to 1, so a call at any level is accepted
    /// again.
    /// </summary>
    public void EndSetTimeScale()
    {
        _settingTimeScale = false;
        Time.timeScale = 1.0f;
        _timeScaleTiming = 0;
        _curSetTimeScaleLevel = 1;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    public void LoadLevelScene()
    {
        // Loads the Level scene through HudLoading unless it is already the current scene.
        if (Instance.GetLoadedLevelName() != SceneName.Level.ToString())
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level);
        }
    }

    /// <summary>
    /// When guides are on and the login data has no entry for stage 1, sends the player to the Test
    /// scene as level 1 and returns true; otherwise returns false. The path without the loading HUD
    /// keeps HUDs and characters across the load and forces it even when Test is current.
    /// </summary>
    public bool StartFirstGuideLevel(bool useHudLoading = false)
    {
        if (ConfigManager.Instance.GuideOpen)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Stage == null ||
                !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(1))
            {
                ConfigManager.Instance.TestLevel = 1;
                ProxyRoom.Instance.RoomState = null;
                if (useHudLoading)
                {
                    Instance.ClickBattleFightModeType = FightModeType.SingleTest;
                    HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);
                }
                else
                {
                    HudManager.Instance.DontDestroyHuds();
                    CharacterManager.Instance.DontDestroyCharacters();
                    Instance.StartLoadLevel(SceneName.Test.ToString(), 0, true);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 服务器时间获取失败时提示
    /// </summary>
    public void HandleLogin()
    {
        // Shows the error dialog only when ConfigManager.GetServerListByNetwork and
        // ServerTime.GetServerTimeError are both set.
        if (ConfigManager.Instance.GetServerListByNetwork && ServerTime.Instance.GetServerTimeError)
        {
            ShowDialogVersionError();
        }
    }

    /// <summary>
    /// ver is used as the dialog text. In the main menu the OK button only closes the dialog; in
    /// any other scene it quits the application.
    /// </summary>
    public void ShowDialogVersionError(string ver = "")
    {
        if (Application.loadedLevelName == SceneName.MainMenu.ToString())
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, ver, delegate()
            {
            }, null, "确定", "取消");
        }
        else
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, ver, delegate()
            {
                Application.Quit();
            }, null, "退出", "取消");
        }
    }// end func

    /// <summary>
    /// Returns true as soon as one character of inputChar is missing from the Font/NewestFont text
    /// asset, and false for an empty string. The asset is loaded again on every call.
    /// </summary>
    public bool HaveIllegalChar(string inputChar)
    {
        string str = Resources.Load<TextAsset>("Font/NewestFont").text;
        foreach (char _char in inputChar)
        {
            string temp = _char.ToString();
            if (!str.Contains(temp))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true and shows a relogin dialog, with callback on OK, when the server control data
    /// marks a device change. Returns false when that data hasn't arrived yet.
    /// </summary>
    public bool HandleDeviceChanged(Callback callback)
    {
        if (ProxyUser.Instance.RecServerControl == null)
            return false;

        if (ProxyUser.Instance.RecServerControl.UserTag.DeviceChanged > 0)
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, "您的账号已经在另外一台\n设备登录,请重新登录", callback, null, "确定",
                "取消");
            return true;
        }

        return false;
    }

    #region 加载资源

    /// <summary>
    /// Cache for Load, keyed by path alone. The typed overload therefore returns whatever object
    /// was first cached under a path, whatever type it asks for.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> _resourcePool = new Dictionary<string, UnityEngine.Object>();
    public Dictionary<string, UnityEngine.Object> ResourcePool
    {
        get
        {
            return _resourcePool;
        }
    }
    /// <summary>
    /// Holds the latest Resources.Load result; all four loaders share it.
    /// </summary>
    private UnityEngine.Object _lastLoaded;

    /// <summary>
    /// Number of entries, counted from the end of the sorted advance list, that ClearResourcePool
    /// keeps.
    /// </summary>
    private int _advanceCount = 6; 
    /// <summary>
    /// Advance cache, kept sorted by AdvanceLv in ascending order.
    /// </summary>
    private List<AdvanceResources> _advanceResourcePool = new List<AdvanceResources>(); 

    /// <summary>
    /// An advanceLv above 0 sends the request to the advance cache. Otherwise it returns the cached
    /// object, or loads and caches it. Null results are not cached, so a missing path is loaded
    /// again on every call.
    /// </summary>
    public UnityEngine.Object Load(string path,int advanceLv = 0)
    {
        if (advanceLv > 0)
        {
            return LoadAdvance(path, advanceLv);
        }
        if(_resourcePool.ContainsKey(path))
        {
            return _resourcePool[path];
        }
        _lastLoaded = Resources.Load(path);
        if(_lastLoaded != null)
        {
            _resourcePool.Add(path,_lastLoaded);
        }
        return _lastLoaded;
    }

    public UnityEngine.Object Load(string path, Type systemTypeInstance, int advanceLv = 0)
    {
        if (advanceLv > 0)
        {
            return LoadAdvance(path, systemTypeInstance, advanceLv);
        }
        if (_resourcePool.ContainsKey(path))
        {
            return _resourcePool[path];
        }
        _lastLoaded = Resources.Load(path,systemTypeInstance);
        if (_lastLoaded != null)
        {
            _resourcePool.Add(path, _lastLoaded);
        }
        return _lastLoaded;
    }
    /// <summary>
    /// Looks up path with a linear scan and returns a hit whatever its stored level. On a miss it
    /// loads the object and, when found, inserts it into the sorted list.
    /// </summary>
    public UnityEngine.Object LoadAdvance(string path,int advanceLv = 1)
    {
        for (int i = 0; i < _advanceResourcePool.Count;i++)
        {
            if (_advanceResourcePool[i].Name.Equals(path))
            {
                return _advanceResourcePool[i].AdvanceObj;
            }
        }
        _lastLoaded = Resources.Load(path);
        if (_lastLoaded != null)
        {
            AdvanceResources newEntry = new AdvanceResources();
            newEntry.Name = path;
            newEntry.AdvanceLv = advanceLv;
            newEntry.AdvanceObj = _lastLoaded;

            // Inserts before the first entry whose level is not lower, so among equal levels the
            // newest comes first. Example: levels 1,2,2,3 plus a new 2 give 1,2(new),2,2,3. A
            // level above all the others is appended.
            int i = 0;
            bool _insertBefore = false;
            for (int j = 0; j < _advanceResourcePool.Count; j++)
            {
                if (newEntry.AdvanceLv <= _advanceResourcePool[j].AdvanceLv)
                {
                    _advanceResourcePool.Insert(i, newEntry);
                    _insertBefore = true;
                    break;
                }

                i = i + 1;
            }
            if (!_insertBefore)
            {
                _advanceResourcePool.Insert(_advanceResourcePool.Count, newEntry);
            }
        }
        return _lastLoaded;
    }

    /// <summary>
    /// Typed twin of LoadAdvance. After each new entry it also logs the path and the whole list as
    /// errors.
    /// </summary>
    public UnityEngine.Object LoadAdvance(string path, Type systemTypeInstance, int advanceLv = 1)
    {
        for (int i = 0; i < _advanceResourcePool.Count; i++)
        {
            if (_advanceResourcePool[i].Name.Equals(path))
            {
                return _advanceResourcePool[i].AdvanceObj;
            }
        }
        _lastLoaded = Resources.Load(path, systemTypeInstance);
        if (_lastLoaded != null)
        {
            AdvanceResources newEntry = new AdvanceResources();
            newEntry.Name = path;
            newEntry.AdvanceLv = advanceLv;
            newEntry.AdvanceObj = _lastLoaded;

            int i = 0;
            bool _insertBefore = false;
            for (int j = 0; j < _advanceResourcePool.Count; j++ )
            {
                if (newEntry.AdvanceLv <= _advanceResourcePool[j].AdvanceLv)
                {
                    _advanceResourcePool.Insert(i, newEntry);
                    _insertBefore = true;
                    break;
                }

                i = i + 1;
            }
            if (!_insertBefore)
            {
                _advanceResourcePool.Insert(_advanceResourcePool.Count, newEntry);
            }

            Debug.LogError("缓存 : " + path);
            foreach (AdvanceResources t1 in _advanceResourcePool)
            {
                Debug.LogError(t1.AdvanceLv + "_" + t1.Name);
            }
        }
        return _lastLoaded;
    }

    /// <summary>
    /// Empties the plain cache and keeps only the last _advanceCount advance entries, which hold
    /// the highest levels. Example: with 9 entries, indices 0 to 2 are released and 6 remain; with
    /// 6 or fewer, nothing is removed.
    /// </summary>
    public void ClearResourcePool()
    {
        _resourcePool.Clear();

        // Entries are collected first and removed afterwards, so a removal can't shift the indices
        // still being tested.
        List<AdvanceResources> releasedEntries = new List<AdvanceResources>();
        for (int i = 0; i < _advanceResourcePool.Count; i++)
        {
            if (i < _advanceResourcePool.Count - _advanceCount)
            {
                releasedEntries.Add(_advanceResourcePool[i]);
            }
        }
        for (int i = 0; i < releasedEntries.Count; i++)
        {
            Debug.LogError("解除缓存 : " + releasedEntries[i]);
            _advanceResourcePool.Remove(releasedEntries[i]);
        }
    }

    public List<AdvanceResources> AdvanceResourcePool
    {
        get { return _advanceResourcePool; }
    }

    #endregion

}

/// <summary>
/// Entry of the advance cache: the path it was loaded from, its level for ordering and trimming,
/// and the loaded object.
/// </summary>
public class AdvanceResources
{
    public string Name;
    public int AdvanceLv;
    public UnityEngine.Object AdvanceObj;
}

#region 定时器管理
/// <summary>
/// 定时器回调类 
/// </summary>
public class InvokeTimerCallback
{
	public float			CallbackTime;       /**< 执行时间 */
	public Callback			Callback;      /**< 回调函数 */
}

#endregion
