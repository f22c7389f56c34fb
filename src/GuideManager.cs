/*
 * Runs guide sequences through a lazily created singleton that is not a MonoBehaviour, so its
 * Update must be called each frame from outside to drive its timers. TriggerGuide loads the
 * ordered steps for a guide id and queues the first step. A step whose button id is not registered
 * yet waits in WaitGuideBtnAppearLogic; otherwise StartOneGuideLogic waits the step's DelayTime,
 * and StartOneGuide plays its plot and tip. ContinueOneGuide points the registered GuideBtn at the
 * step and pauses the fight, and the button's click calls OnClickGuideBtn, which ends the step and
 * either queues the next one or marks the guide passed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Broadcast;
using DG.Tweening;

//引导管理
//每次登录游戏时触发的引导，是与数据相关的
//例如解锁系统，解锁关卡后
//游戏过程中触发的引导，与数据相关性不大
public class GuideManager
{
    private static GuideManager _instance;
    private GuideListener _guideListener;
    /// <summary>
    /// Steps of the running guide in table order; EndGuide advances through this list using the
    /// index of _curGuide.
    /// </summary>
    private List<GuideData> _curGuideDatas = new List<GuideData>();
    private GuideData _curGuide;
    /// <summary>
    /// Step queued by TriggerStartOneGuide that is waiting for its button or its delay;
    /// StartOneGuide moves it into _curGuide.
    /// </summary>
    private GuideData _nextGuide;
    private bool _guiding;
    private GameObject _fingerObj;
    private GuideBtn _guideBtn;
    /// <summary>
    /// True while a queued step counts down its delay; the timer beside it restarts at zero each
    /// time a step is queued.
    /// </summary>
    private bool _startOneGuide;
    private float _startOneGuideTiming;
    private string _tempStr;

    private bool _waitGuideBtnAppear;
    /// <summary>
    /// Registered GuideBtn components keyed by GuideBtnId, holding at most one button per id: the
    /// most recently added one.
    /// </summary>
    private Dictionary<int, GuideBtn> _guideBtns;
    private GameObject _fxDiBiao;
    private GameObject _joystickFinger;

    /// <summary>
    /// Creating the instance also runs Init, which subscribes the listener to broadcasts, so the
    /// first access anywhere starts guide listening.
    /// </summary>
    public static GuideManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuideManager();
                _instance.Init();
            }
            return _instance;
        }
    }

    public void Init()
    {
        _guideBtns = new Dictionary<int, GuideBtn>();
        _guideListener = new GuideListener();
        _startOneGuide = false;
        _waitGuideBtnAppear = false;
        _guideListener.AddListener();
        _guideListener.Init();
    }

    public void Reset()
    {
        _guideListener.Reset();
    }

    public bool Guiding
    {
        get
        {
            return _guiding;
        }
    }

    /// <summary>
    /// Shared finger object, instantiated once and inactive, and later reparented onto whichever
    /// GuideBtn triggers.
    /// </summary>
    public GameObject FingerObj
    {
        get
        {
            if (_fingerObj == null)
            {
                _fingerObj = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Other/Finger") as GameObject) as GameObject;
                _fingerObj.SetActive(false);
            }
            return _fingerObj;
        }
    }

    public GuideBtn GuideBtn
    {
        get
        {
            return _guideBtn;
        }
    }

    public void TriggerGuide(int guideId, bool force = false)
    {
        // When guides are switched off in config, only a call with force set proceeds.
        if (!ConfigManager.Instance.GuideOpen && !force)
        {
            return;
        }
        // This replaces the step list of any guide already in progress.
        _curGuideDatas = DataManager.GetGuideDatasByGuideId(guideId);
        if (_curGuideDatas != null && _curGuideDatas.Count > 0)
        {
            // A passed guide is skipped unless its first step has ForceTrigger set or the call is
            // forced.
            if (GuideUtil.IsPassGuide(guideId) && !_curGuideDatas[0].ForceTrigger && !force)
            {
                return;
            }
            // Marking the guide passed at the start means it will not restart on a later trigger,
            // even if the sequence is left unfinished.
            if (_curGuideDatas[0].SaveWhenStartGuide)
            {
                GuideUtil.SetGuidePass(guideId);
            }
            TriggerStartOneGuide(_curGuideDatas[0]);
        }
        else
        {
        }
    }

    /// <summary>
    /// Each frame runs the listener scan first, then the delay of a queued step, then the wait for
    /// a missing button.
    /// </summary>
    public void Update()
    {
        _guideListener.Update();
        StartOneGuideLogic();
        WaitGuideBtnAppearLogic();
    }

    public void EndGuide()
    {
        _guiding = false;
        _startOneGuide = false;
        if (_curGuide != null && _curGuideDatas != null)
        {
            // Finds the position of the finished step and queues the step after it; finishing step
            // 2 of a three-step list gives index 3, which is past the end, so the guide id is
            // marked passed instead.
            int index = _curGuideDatas.IndexOf(_curGuide);
            ++index;
            if (index != -1 && _curGuideDatas.Count - 1 >= index)
            {
                TriggerStartOneGuide(_curGuideDatas[index]);
            }
            else
            {
                _nextGuide = null;
                GuideUtil.SetGuidePass(_curGuide.GuideId);
            }
        }
        else if (_curGuide != null)
        {
            GuideUtil.SetGuidePass(_curGuide.GuideId);
        }
    }

    public void End()
    {
        // Aborts the running guide: marks the current step's guide as passed and clears all step
        // state, including the wait for a button.
        if (_curGuide != null)
        {
            GuideUtil.SetGuidePass(_curGuide.GuideId);
        }
        else
        {
        }
        _guideBtn = null;
        _startOneGuide = false;
        _nextGuide = null;
        _curGuide = null;
        _guiding = false;
        _curGuideDatas.Clear();
        _waitGuideBtnAppear = false;
    }

    private void StartOneGuideLogic()
    {
        if (!_startOneGuide)
        {
            return;
        }
        _startOneGuideTiming += Time.deltaTime;
        // The delay is read from the queued step; a DelayTime of 0.5 starts the step on the first
        // frame where the summed frame times reach 0.5 seconds.
        if (_startOneGuideTiming >= _nextGuide.DelayTime)
        {
            StartOneGuide();
            _startOneGuide = false;
        }
    }

    public void TriggerStartOneGuide(GuideData nextGuide)
    {
        // Guiding turns true here, before the step starts and even while the step is waiting for
        // its button.
        _guiding = true;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.TRIGGER_START_ONE_GUIDE.ToString());
        _nextGuide = nextGuide;
        // A step with a nonzero GuideBtnId whose button is not registered yet has to wait;
        // WaitGuideBtnAppearLogic calls this method again once the id appears.
        if (nextGuide.GuideBtnId != 0 && !_guideBtns.ContainsKey(nextGuide.GuideBtnId))
        {
            _waitGuideBtnAppear = true;
            return;
        }
        _startOneGuide = true;
        _startOneGuideTiming = 0;
        LogicByGuideType(_nextGuide.GuideType);
    }

    public void StartOneGuide()
    {
        _curGuide = _nextGuide;
        _nextGuide = null;
        // With FirstPlayPlot, the step continues only when the plot calls back; otherwise the plot
        // starts with the given option string and the step continues at once.
        if (_curGuide.PlotId != 0)
        {
            if (_curGuide.FirstPlayPlot)
            {
                PlotManager.Instance.TriggerPlot(_curGuide.PlotId, new Callback(ContinueOneGuide));
            }
            else
            {
                PlotManager.Instance.TriggerPlot(_curGuide.PlotId, null, "CanNotClick;NoMask");
                ContinueOneGuide();
            }
        }
        else
        {
            ContinueOneGuide();
        }
    }

    private void ContinueOneGuide()
    {
        _guideBtn = null;
        // The button is resolved when the step starts, not when it was queued, so a button
        // registered in between still counts.
        if (_curGuide.GuideBtnId != 0 && _guideBtns.ContainsKey(_curGuide.GuideBtnId))
        {
            _guideBtn = _guideBtns[_curGuide.GuideBtnId];
        }
        //引导文字表现
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            // Tips is used when the server switch CardName is nonzero; otherwise TipsNoIp is
            // preferred, and Tips is only its fallback when TipsNoIp is empty.
            _tempStr = _curGuide.Tips;
        }
        else
        {
            if (string.IsNullOrEmpty(_curGuide.TipsNoIp))
            {
                _tempStr = _curGuide.Tips;
            }
            else
            {
                _tempStr = _curGuide.TipsNoIp;
            }
        }
        if (!string.IsNullOrEmpty(_tempStr))
        {
            // TipsPos is split on ';' and must yield at least three numbers, which are read as the
            // x, y and z of the tip position.
            float[] pos = Util.GetFloatArrayFromString(_curGuide.TipsPos, ';');
            HudTips.Instance.PlayTip(_tempStr, 0.8f, new Vector3(pos[0], pos[1], pos[2]), true);
        }

        //引导按钮表现
        if (_guideBtn != null)
        {
            _guideBtn.TriggerGuide();
            if (FightManager.Instance.CurFightMode != null)
            {
                // The fight stays paused with CharPause until the button's ClickBool sets it back
                // to Running.
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause, false);
            }
        }
        else
        {
            // A step with no registered button finishes right after its tip, so the next step is
            // queued at once.
            EndGuide();
        }
    }

    //为了解决引导时机与引导按钮加载时机的问题
    private void WaitGuideBtnAppearLogic()
    {
        if (!_waitGuideBtnAppear)
        {
            return;
        }
        if (_nextGuide == null)
        {
            return;
        }
        // Checked every frame while waiting; once the button id is registered, the step is queued
        // again through TriggerStartOneGuide.
        if (_guideBtns.ContainsKey(_nextGuide.GuideBtnId))
        {
            TriggerStartOneGuide(_nextGuide);
            _waitGuideBtnAppear = false;
        }
    }

    //引导按钮相关接口
    public GuideBtn FindGuideBtn(int guideBtnId)
    {
        if (_guideBtns == null)
        {
            return null;
        }
        if (_guideBtns.ContainsKey(guideBtnId))
        {
            return _guideBtns[guideBtnId];
        }
        return null;
    }

    //一个界面中，不允许存在GuideBtnId相同的按钮
    public void AddGuide(GuideBtn guideBtn)
    {
        // A different button registered under the same id is replaced, so the newest registration
        // wins.
        if (_guideBtns.ContainsKey(guideBtn.GuideBtnId) && _guideBtns[guideBtn.GuideBtnId] != guideBtn)
        {
            _guideBtns[guideBtn.GuideBtnId] = guideBtn;
        }
        if (!_guideBtns.ContainsKey(guideBtn.GuideBtnId))
        {
            _guideBtns.Add(guideBtn.GuideBtnId, guideBtn);
        }
        else
        {
        }
    }

    public void RemoveGuide(GuideBtn guideBtn)
    {
        // A button that has already been replaced under its id does not remove the newer one.
        if (_guideBtns.ContainsKey(guideBtn.GuideBtnId) && _guideBtns[guideBtn.GuideBtnId] != guideBtn)
        {
            return;
        }
        if (_guideBtns.ContainsKey(guideBtn.GuideBtnId))
        {
            _guideBtns.Remove(guideBtn.GuideBtnId);
        }
        else
        {
        }
    }

    public void OnClickGuideBtn(GuideBtn guideBtn)
    {
        // Closes the tip, hides the finger, ends any plot and then finishes the step, which may
        // queue the next step immediately.
        if (HudManager.Instance.GetHud(HudType.HudTips) != null)
        {
            HudTips.Instance.CloseHud();
        }
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), guideBtn.GuideBtnId);
        FingerObj.SetActive(false);
        _guideBtn = null;
        PlotManager.Instance.EndPlot();
        EndGuide();
    }

    public void None()
    {
    }

    public void LogicByGuideType(GuideType guideType)
    {
        if (guideType == GuideType.MainGuide)
        {
        }
        else if (guideType == GuideType.HudGuide)
        {
        }
    }

    public GameObject FxDiBiao
    {
        get
        {
            // The effect is loaded once from the Fx resource path and kept inactive until
            // SetDiBiaoActive shows it.
            if (_fxDiBiao == null)
            {
                _fxDiBiao = (GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Fx + "/" + "Guide_DiBiao")) as GameObject);
                _fxDiBiao.SetActive(false);
            }
            return _fxDiBiao;
        }
    }

    public void SetDiBiaoActive(bool active, Vector3 pos)
    {
        if (active)
        {
            FxDiBiao.gameObject.SetActive(true);
            FxDiBiao.transform.localPosition = pos;
        }
        else
        {
            FxDiBiao.gameObject.SetActive(false);
        }
    }

    public GameObject JoystickFinger
    {
        get
        {
            // On first use, the finger is loaded and given an endlessly looping tween. Each later
            // access reparents it under the battle test HUD's JoystickFollow, when that HUD
            // exists, and resets its local position.
            if (_joystickFinger == null)
            {
                _joystickFinger = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Other/Finger") as GameObject) as GameObject;
                _joystickFinger.transform.DOLocalMove(new Vector3(75, -15, 0), 1).SetLoops(-1);
            }
            HudBattleTest hudTest = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
            if (hudTest == null)
            {
                return _joystickFinger;
            }
            _joystickFinger.transform.parent = hudTest.JoystickFollow;
            _joystickFinger.transform.localScale = Vector3.one;
            _joystickFinger.transform.localPosition = new Vector3(30, -15, 0);
            return _joystickFinger;
        }
    }

    public void FightGuidePreLoad()
    {
        FightGuideStateType guideType = FightGuide.Instance.GetStartGuideStateType();
        // Does nothing when the fight guide has not started or is already over. Otherwise it loads
        // the HudTips resource and creates the joystick finger hidden, and for the two
        // move-to-skill states it also creates the DiBiao effect hidden.
        if (guideType == FightGuideStateType.None || guideType == FightGuideStateType.FightGuideOver)
        {
            return;
        }
        GameRunningData.Instance.Load(ResourceType.Hud + "/" + HudType.HudTips.ToString());
        JoystickFinger.SetActive(false);
        if (guideType == FightGuideStateType.FightGuideMoveToNormalSkill || guideType == FightGuideStateType.FightGuideMoveToSkill3)
        {
            FxDiBiao.SetActive(false);
        }
    }
}
