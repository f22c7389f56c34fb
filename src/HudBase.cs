using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of every hud: a screen or pop-up loaded from Hud/&lt;HudType&gt; and driven by HudManager.
/// Open: Init1 (registered as opening, the hud's web requests queued and sent), OpenPanel (waits
/// for those requests, shown behind the WaitLoad panel), Init (listeners added once, the open
/// tween: panel effects and a HudPanel alpha fade, the auto mask), then DoTweenOpenCallback tells
/// HudManager the hud is open. Close: ClosePanel releases the listeners and plays the tween
/// backwards; at its end HudManager.OnHudRewind runs End and hides or destroys the hud, then the
/// close callback runs.
/// </summary>
public class HudBase : MonoBehaviour
{
    public HudType HudType;
    public HudLevelType HudLevelType;
    public HudCloseType HudCloseType = HudCloseType.Hide;

    /// <summary>
    /// The panel whose alpha the open and close fades drive; the hud's own UIPanel if unset.
    /// </summary>
    public UIPanel HudPanel;
    public GameObject Root;
    public List<PanelEffect> PanelEffects = new List<PanelEffect>();
    public float PanelEffectDelay;
    public float TweenDuration = 0.2f;
    public bool DoTweenAtInitt = true;

    /// <summary>
    /// A dimming mask (Hud/Other/Mask) behind the hud while it is open.
    /// </summary>
    public bool AutoMask;
    public float AutoMaskAlpha = 0.6f;
    public bool AutoMaskCloseWhenClick;

    public string HudName;
    public string BackgroundNameIfNest;
    public bool NestCommonDecorate = true;
    public bool DontDestroy;

    public bool Invoke_CloseForce;
    public Callback Invoke_CloseCallback;

    protected float _timing;
    protected float _curValue = 1f;
    protected bool _init;
    protected bool _addListener;

    private List<ReqWebBase> _reqWebs = new List<ReqWebBase>();
    private int _pendingReqs;
    private bool _sending;
    private bool _reqFailed;
    private bool _waitLoadOpened;
    private bool _inOpen;
    private bool _openPending;
    private Callback _openCallback;
    private Callback _closeCallback;
    private bool _opening;
    private bool _closing;
    private float _stageTiming;
    private bool _tweened;
    private float _lastRealTime;

    private bool _alphaRunning;
    private float _alphaFrom;
    private float _alphaTo;
    private float _alphaTime;
    private float _alphaTiming;

    private UIMask _mask;
    private int _addedDepth;

    public bool AddedListener { get { return _addListener; } }

    public List<ReqWebBase> ReqWebs { get { return _reqWebs; } }

    protected void Awake()
    {
        if (HudType == HudType.None)
        {
            System.Enum.TryParse(GetType().Name, out HudType);
        }
        if (HudPanel == null)
        {
            HudPanel = GetComponent<UIPanel>();
        }
        Broadcast.BroadcastMsg.Instance.AddListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnCloseHud);
    }

    public virtual void OnDestroy()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnCloseHud);
        if (_addListener)
        {
            ReleaseListener();
            _addListener = false;
        }
    }

    /// <summary>
    /// First open stage, before the hud shows: registers it as opening. The replies of the requests
    /// its override sends are kept by the proxies, where Init reads them.
    /// </summary>
    public virtual void Init1()
    {
        _reqWebs.Clear();
        _reqFailed = false;
        _inOpen = true;
        _openPending = false;
        HudManager.Instance.OnHudInit1(this);
    }

    /// <summary>
    /// Second open stage, once the hud shows and its requests are answered.
    /// </summary>
    public virtual void Init()
    {
        _init = true;
        _inOpen = false;
        _timing = 0;
        if (!_addListener)
        {
            AddListener();
            _addListener = true;
        }
        if (AutoMask)
        {
            UpdateAutoMaskDisplay(true);
        }
        _opening = true;
        _stageTiming = 0;
        if (DoTweenAtInitt)
        {
            DoTween(false);
        }
        else
        {
            SetPanelAlpha(1, 1, 0);
        }
        if (!DoTweenAtInitt || OpenDuration <= 0 || !gameObject.activeInHierarchy)
        {
            DoTweenOpenCallback();
        }
    }

    public virtual void AddListener()
    {
        _addListener = true;
    }

    public virtual void ReleaseListener()
    {
        _addListener = false;
    }

    /// <summary>
    /// Called by HudManager when the hud is rewound after a close, and on ClearAllHud.
    /// </summary>
    public virtual void End()
    {
        _init = false;
        _inOpen = false;
        _openPending = false;
        _opening = false;
        _tweened = false;
        _reqWebs.Clear();
        CloseWaitLoad();
        if (_addListener)
        {
            ReleaseListener();
            _addListener = false;
        }
        if (_addedDepth != 0)
        {
            AddPanelDepth(-_addedDepth);
            _addedDepth = 0;
        }
    }

    public virtual void Update()
    {
        _timing += Time.deltaTime;
    }

    /// <summary>
    /// Fades and the open/close stages run on unscaled time, so a paused game (timeScale 0) still
    /// opens and closes its huds.
    /// </summary>
    protected void LateUpdate()
    {
        if (_reqFailed && _inOpen)
        {
            DropOpen();
            return;
        }
        float now = Time.realtimeSinceStartup;
        float delta = Time.timeScale > 0 ? Time.deltaTime / Time.timeScale : now - _lastRealTime;
        _lastRealTime = now;
        if (_alphaRunning)
        {
            _alphaTiming += delta;
            float t = _alphaTime > 0 ? Mathf.Clamp01(_alphaTiming / _alphaTime) : 1f;
            _curValue = Mathf.Lerp(_alphaFrom, _alphaTo, t);
            UpdatePanelAlphaDisplay();
            if (t >= 1f)
            {
                _alphaRunning = false;
            }
        }
        if (_opening || _closing)
        {
            _stageTiming += delta;
            if (_opening && _stageTiming >= OpenDuration)
            {
                DoTweenOpenCallback();
            }
            else if (_closing && _stageTiming >= CloseDuration)
            {
                FinishClose();
            }
        }
    }

    protected void OnDisable()
    {
        // A hud hidden mid-open (e.g. the loading hud hiding itself) still finishes opening.
        if (_opening)
        {
            DoTweenOpenCallback();
        }
    }

    // ============================================================ web requests

    /// <summary>
    /// Overrides queue their requests with AddReq and send them with HttpRequest.
    /// </summary>
    public virtual void ReqWeb()
    {
        _reqWebs.Clear();
    }

    public void AddReq(ReqWebBase req)
    {
        if (req != null && !_reqWebs.Contains(req))
        {
            _reqWebs.Add(req);
        }
    }

    /// <summary>
    /// Sends the queued requests, behind the WaitLoad panel while any is unanswered.
    /// RequestSuccessCallback runs once all have succeeded; a failure drops the open. Replies may
    /// come at once (the local web monitor answers inside HttpRequest).
    /// </summary>
    public void HttpRequest()
    {
        if (_reqWebs.Count == 0)
        {
            return;
        }
        _pendingReqs = _reqWebs.Count;
        _reqFailed = false;
        _sending = true;
        List<ReqWebBase> reqs = new List<ReqWebBase>(_reqWebs);
        for (int i = 0; i < reqs.Count; i++)
        {
            reqs[i].ReqSuccessCallback = OnReqSuccess;
            reqs[i].ReqFailedCallback = OnReqFailed;
            // A pending request of the same type would swallow this one and its callbacks.
            reqs[i].ForceReq = true;
            reqs[i].HttpRequest();
        }
        _sending = false;
        if (_reqWebs.Count > 0 && !_reqFailed && !_waitLoadOpened)
        {
            _waitLoadOpened = true;
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true);
        }
    }

    private void OnReqSuccess()
    {
        _pendingReqs--;
        if (_pendingReqs <= 0 && _reqWebs.Count > 0 && !_reqFailed)
        {
            RequestSuccessCallback();
        }
    }

    /// <summary>
    /// The failed requests stay queued, so nothing opens the hud; the next LateUpdate drops it.
    /// </summary>
    private void OnReqFailed(int result)
    {
        _reqFailed = true;
        CloseWaitLoad();
    }

    private void CloseWaitLoad()
    {
        if (_waitLoadOpened)
        {
            _waitLoadOpened = false;
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true);
        }
    }

    private void DropOpen()
    {
        _reqWebs.Clear();
        _reqFailed = false;
        _inOpen = false;
        _openPending = false;
        _openCallback = null;
        HudManager.Instance.OpenHudRequestFailed(HudType);
        if (_addListener)
        {
            ReleaseListener();
            _addListener = false;
        }
        if (HudCloseType == HudCloseType.Hide && AllHuds.Instance != null)
        {
            AllHuds.Instance.AddHideHud(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// All queued requests answered: a nest hud now asks the nest frame to open it (unless the
    /// answers came inside its Init1, when HudManager.OpenHud does that), any other hud whose
    /// OpenPanel was waiting opens.
    /// </summary>
    public virtual void RequestSuccessCallback()
    {
        _reqWebs.Clear();
        CloseWaitLoad();
        if (!_inOpen)
        {
            return;
        }
        if (HudLevelType == HudLevelType.Nest)
        {
            if (!_sending)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast<HudBase, Callback>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), this, null);
            }
        }
        else if (_openPending)
        {
            _openPending = false;
            Init();
        }
    }

    // ============================================================ open / close

    public void OpenPanel(Callback callback = null)
    {
        _openCallback = callback;
        _closing = false;
        _closeCallback = null;
        if (AllHuds.Instance != null)
        {
            AllHuds.Instance.AddShowHud(this);
        }
        else
        {
            ShowHud();
        }
        if (_reqWebs.Count > 0)
        {
            _openPending = true;
            return;
        }
        // Started here too: an Init override without the base call (HudBuyFashion) still finishes opening.
        _opening = true;
        _stageTiming = 0;
        Init();
    }

    public void ClosePanel(Callback callback = null)
    {
        _closeCallback = callback;
        _opening = false;
        _inOpen = false;
        _openPending = false;
        _openCallback = null;
        _reqWebs.Clear();
        CloseWaitLoad();
        if (_addListener)
        {
            ReleaseListener();
            _addListener = false;
        }
        UpdateAutoMaskDisplay(false);
        _tweened = false;
        for (int i = 0; i < PanelEffects.Count; i++)
        {
            if (PanelEffects[i] != null)
            {
                PanelEffects[i].Do(0, true);
            }
        }
        SetPanelAlpha(_curValue, 0, TweenDuration);
        _closing = true;
        _stageTiming = 0;
        if (CloseDuration <= 0 || !gameObject.activeInHierarchy)
        {
            FinishClose();
        }
    }

    private void FinishClose()
    {
        _closing = false;
        HudManager.Instance.OnHudRewind(this);
        _curValue = 1f;
        UpdatePanelAlphaDisplay();
        if (_closeCallback != null)
        {
            Callback callback = _closeCallback;
            _closeCallback = null;
            callback();
        }
    }

    /// <summary>
    /// Plays the open tween once per open; force replays it.
    /// </summary>
    public virtual void DoTween(bool force)
    {
        if (_tweened && !force)
        {
            return;
        }
        _tweened = true;
        _stageTiming = 0;
        SetPanelAlpha(0, 1, TweenDuration);
        for (int i = 0; i < PanelEffects.Count; i++)
        {
            if (PanelEffects[i] != null)
            {
                PanelEffects[i].Do(PanelEffectDelay, false);
            }
        }
    }

    /// <summary>
    /// The open tween is over: HudManager counts the hud as open and the open callback runs.
    /// </summary>
    public virtual void DoTweenOpenCallback()
    {
        _opening = false;
        HudManager.Instance.NotifyOpenHud(this);
        if (_openCallback != null)
        {
            Callback callback = _openCallback;
            _openCallback = null;
            callback();
        }
    }

    /// <summary>
    /// Stops the panel effects so the next DoTween(false) plays them again.
    /// </summary>
    public void ClearPanelEffect()
    {
        for (int i = 0; i < PanelEffects.Count; i++)
        {
            if (PanelEffects[i] != null && PanelEffects[i].Trans != null)
            {
                PanelEffects[i].Trans.DOKill();
            }
        }
        _tweened = false;
    }

    private float OpenDuration
    {
        get { return PanelEffectDelay + CloseDuration; }
    }

    private float CloseDuration
    {
        get
        {
            float duration = TweenDuration;
            for (int i = 0; i < PanelEffects.Count; i++)
            {
                if (PanelEffects[i] != null && PanelEffects[i].Duration > duration)
                {
                    duration = PanelEffects[i].Duration;
                }
            }
            return duration;
        }
    }

    public void HideHud()
    {
        gameObject.SetActive(false);
    }

    public void ShowHud()
    {
        gameObject.SetActive(true);
    }

    public virtual void Invoke_Close()
    {
        HudManager.Instance.CloseHud(HudType, Invoke_CloseForce, InvokeCloseCallback);
    }

    public void InvokeCloseCallback()
    {
        if (Invoke_CloseCallback != null)
        {
            Callback callback = Invoke_CloseCallback;
            Invoke_CloseCallback = null;
            callback();
        }
    }

    /// <summary>
    /// Any hud closed (CLOSE_HUD, this one included).
    /// </summary>
    public virtual void OnCloseHud(HudType hudType)
    {
    }

    /// <summary>
    /// Deep link into the hud (a task's GoToParam).
    /// </summary>
    public virtual void GoTo(string param)
    {
    }

    // ============================================================ alpha, depth, mask

    /// <summary>
    /// Fades the hud's panel alpha (_curValue) from one value to another over time seconds.
    /// </summary>
    public void SetPanelAlpha(float from, float to, float time)
    {
        _alphaFrom = from;
        _alphaTo = to;
        _alphaTime = time;
        _alphaTiming = 0;
        _curValue = time > 0 ? from : to;
        _alphaRunning = time > 0;
        UpdatePanelAlphaDisplay();
    }

    public virtual void UpdatePanelAlphaDisplay()
    {
        if (HudPanel != null && HudPanel.alpha != _curValue)
        {
            HudPanel.alpha = _curValue;
        }
    }

    /// <summary>
    /// Raises every panel of the hud by depth (undone when the hud ends).
    /// </summary>
    public void AddPanelDepth(int depth)
    {
        UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].depth = panels[i].depth + depth;
        }
        _addedDepth += depth;
    }

    public void SetMaskActiveTrue()
    {
        UpdateAutoMaskDisplay(true);
    }

    public void UpdateAutoMaskDisplay(bool show)
    {
        if (show && _mask == null)
        {
            GameObject prefab = GameRunningData.Instance.Load(ResourceType.Hud + "/Other/Mask") as GameObject;
            if (prefab != null)
            {
                GameObject clone = Instantiate(prefab) as GameObject;
                clone.transform.parent = transform;
                clone.transform.localPosition = Vector3.zero;
                clone.transform.localScale = Vector3.one;
                _mask = clone.GetComponent<UIMask>();
            }
        }
        if (_mask == null)
        {
            return;
        }
        if (show)
        {
            _mask.Init(this);
            _mask.Show(TweenDuration, AutoMaskAlpha);
        }
        else
        {
            _mask.Hide();
        }
    }
}
