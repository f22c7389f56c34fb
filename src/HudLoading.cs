/*
 * Shows a full-screen loading page with a progress slider while the game switches scenes.
 * ApplicationLoadLevel first prepares shared state: it mutes and pauses audio, keeps huds and
 * characters alive, clears the pool and resets the time scale. It then takes one of three paths: a
 * LoadingMonitor that runs staged steps, a coroutine that drives the slider from an async load, or
 * a plain synchronous load that hides the page. LoadingMonitor and LoadingScenePanel receive this
 * hud in Init; they write into its slider and read AppointCGId. currentShowTime is a timeout
 * shared by Update and the loading coroutine.
 */
using UnityEngine;
using System.Collections;
using Broadcast;

/// <summary>
/// 页面loading
/// </summary>
public class HudLoading : HudBase
{
    public LoadingScenePanel LoadingScenePanel;
    public bool ShowTips;
    public GameObject WithTips;
    public GameObject WithoutTips;

    private static HudLoading _instance;

    //测试装备界面根据传入的CG显示对应的tips表格
    private byte _appointCGId;
    //记录低资源机子加载关卡的协程的时间
    private float currentShowTime = 10f;
    public static HudLoading Instance
    {
        get
        {
            // Every read calls HudManager.OpenHud with false and caches its result; the as cast
            // yields null if that result is not a HudLoading.
            _instance = HudManager.Instance.OpenHud(global::HudType.HudLoading, false) as HudLoading;
            return _instance;
        }
    }

    /// <summary>
    /// Zero means no picture was chosen, and LoadingScenePanel.LoadPic then picks one at random.
    /// </summary>
    public byte AppointCGId
    {
        get
        {
            return _appointCGId;
        }
    }

    #region SLider
    public UISlider _uislider;
    private LoadingMonitor _loadingMonitor;
    #endregion

    /// <summary>
    /// Saved so StartLoadingAnim can pass it on to StartLoadLevelAsync.
    /// </summary>
    bool _force;
    public override void Init()
    {
        base.Init();

        // The monitor must exist before ApplicationLoadLevel can take the staged path.
        _loadingMonitor = new LoadingMonitor();
        _loadingMonitor.Init(this);

        LoadingScenePanel.Init(this);
        _uislider.value = 0f;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
        // A very large value keeps the coroutine's timeout from firing until ApplicationLoadLevel
        // sets a 5-second budget.
        currentShowTime = 1000000f;

        //适配是否有下方提示控制
        if (HudManager.Instance.GetHud(global::HudType.Hud3vs3Ready) != null || HudManager.Instance.GetHud(global::HudType.HudSelectOpponent) != null)
        {
            ShowTips = true;
        }
        else
        {
            ShowTips = false;
        }
        // Only one of the two layouts is active; ShowTips is true only when a Hud3vs3Ready or
        // HudSelectOpponent hud exists when Init runs.
        if (ShowTips)
        {
            WithTips.SetActive(true);
            WithoutTips.SetActive(false);
        }
        else
        {
            WithTips.SetActive(false);
            WithoutTips.SetActive(true);
        }
    }

    public override void Update()
    {
        // Counts the timeout down with RealTime.deltaTime.
        currentShowTime -= RealTime.deltaTime;
    }

    public void ApplicationLoadLevel(SceneName levelName, bool force = false, bool sync = true, byte appointCGId = 0)
    {
        _force = force;
        AudioManager.MuteFlag = true;
        if (levelName == SceneName.None)
        {
            // A None scene only flags the server state as Error; the load still goes ahead.
            ServerTest.ServerState = ServerState.Error;
        }
        // Stored before LoadPic, which reads it through AppointCGId to choose the picture and
        // tips.
        _appointCGId = appointCGId;

        //广告sdk相关 解决切画面会关闭广告的问题
        //在loadingNow=true和loadingNow=false两个点增加接口调用
        if (ProxyUser.Instance.RecServerControl.SwitchControl.ADOpen != 0)
        {
            CallJavaManager.Instance.onLoadingShowAD();
        }

        LoadingScenePanel.LoadPic();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.APPLICATION_LOAD_LEVEL.ToString());
        HudManager.Instance.ReleaseAllListeners();
        // Starts the 5-second budget; StartLoadingAnim stops waiting for the async load once it
        // falls below zero.
        currentShowTime = 5f;
        AudioManager.Instance.PauseMusic(true);

        // Huds and characters are marked to survive the scene change before the pool is cleared.
        HudManager.Instance.DontDestroyHuds();
        CharacterManager.Instance.DontDestroyCharacters();
        if (levelName == SceneName.Level && FightManager.Instance != null)
        {
            FightManager.Instance.CurFightMode = null;
        }
        PoolManager.Instance.Clear();
        Time.timeScale = 1f;

        // The staged monitor is used whenever a level manager exists and the current scene is not
        // Test; sync only matters on the other path.
        if (ApplicationLevelManager.Instance != null && ApplicationLevelManager.Instance.GetCurSceneName() != SceneName.Test)
        {
            _loadingMonitor.LoadLevel(levelName, force);
        }
        else
        {
            if (sync)
            {
                gameObject.SetActive(true);
                StartCoroutine(StartLoadingAnim(levelName.ToString()));
            }
            else
            {
                // The synchronous path starts the load and hides the page at once, with no slider
                // animation.
                GameRunningData.Instance.StartLoadLevel(levelName.ToString(), 0, false);
                gameObject.SetActive(false);
            }
        }
    }

    void SetLoadingPercentage(int displayProgress)
    {
        // Converts a 0–100 percentage to the slider's 0–1 range: 45 becomes 0.45.
        _uislider.value = displayProgress / 100f;
    }

    IEnumerator StartLoadingAnim(string levelName)
    {
        int displayProgress = 0;
        int toProgress = 0;

        AsyncOperation op = GameRunningData.Instance.StartLoadLevelAsync(levelName, 0, _force);
        if (op == null)
        {
            // A null operation yields one frame, lifts muting, hides the loading screen and ends.
            yield return null;
            AudioManager.MuteFlag = false;
            gameObject.SetActive(false);
            yield break;
        }
        // While activation is off, Unity's async load stops at 0.9 progress, which is why the loop
        // below waits for 0.9.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            // On timeout the loop stops early and the timer is set high again; the ramp to 100 and
            // scene activation still follow.
            if (currentShowTime < 0)
            {
                currentShowTime = 1000000f;
                break;
            }
            // For example, progress 0.37 gives 37, and the inner loop jumps the display straight
            // to 37 in one frame.
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                displayProgress = toProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        // The display then climbs by one each frame: from 90 it takes 10 frames to reach 100.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            displayProgress++;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        // Audio is unmuted and the scene is allowed to activate only after the slider shows 100.
        AudioManager.MuteFlag = false;
        op.allowSceneActivation = true;
    }

    void OnDestroy()
    {
        // Drops the picture textures when this hud is destroyed.
        LoadingScenePanel.OnClose();
    }
}
