/*
 * Drives the main-screen HUD. Init sets up the child panels, reopens a HUD recorded on the way
 * back from battle or else broadcasts ONLY_SHOW_MAIN, and plays any pending fail guide or chapter
 * plot. Messages registered in AddListener route currency, level, VIP and purchase updates into
 * the top, right and bottom panels. Opening or closing a nested HUD runs a chain of callbacks
 * through that HUD's ClosePanel/OpenPanel, the OpenNestPanelEffects list and the NestCommonPanel
 * tween; the steps share the _hud field and the stored success callbacks. NoNestCommonPanel is
 * shown or hidden by moving its local position, not by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening.Core;
using Broadcast;

public enum WeatherType
{
    Snow,
    Rain,
    Sunny,
    /// <summary>
    /// Day, Dusk and Night reuse the values 0, 1 and 2 of Snow, Rain and Sunny, so each of those
    /// pairs compares equal; None follows Night and is 3.
    /// </summary>
    Day = 0,
    Dusk = 1,
    Night = 2,
    None
}

public class HudMain : HudBase
{
    public PicWatch PicWatch;
    public MainTopPanel MainTopPanel;
    public MainRightPanel MainRightPanel;
    public MainMiddlePanel MainMiddlePanel;
    public MainBottomPanel MainBottomPanel;
    public List<PanelEffect> OpenNestPanelEffects;
    public NestCommonPanel NestCommonPanel;
    public GameObject NoNestCommonPanel;
    public FightingCapacityTipPanel FightingCapacityTipPanel;
    public UpgradeLevelPanel UpgradeLevelPanel;
    public TownPopAwardPanel TownPopAwardPanel;

    /// <summary>
    /// These three fields hold the one nested-HUD transition in progress; starting another open or
    /// close overwrites them before the earlier chain's callbacks run.
    /// </summary>
    Callback _closeNestPanelSuccessCallback;
    HudBase _hud;
    Callback _openNestPanelSuccessCallback;
    Vector3 _tempVec;
    
    /// <summary>
    /// Starts as None (value 3), which is what the WeatherType property returns until the field
    /// changes.
    /// </summary>
    WeatherType _weatherType = WeatherType.None;

    public WeatherType WeatherType
    {
        get { return _weatherType; }
    }

    //单例
    public static HudMain Instance;
    /// <summary>
    /// The child panels are initialised before ReqWeb and before Instance is set, so anything they
    /// reach through HudMain.Instance during Init still sees the previous value.
    /// </summary>
    public override void Init()
    {
        base.Init();

        FightingCapacityTipPanel.Init();
        UpgradeLevelPanel.Init();
        //为了拿到一个遮罩层动画
        HudMask m = HudManager.Instance.OpenHud(HudType.HudMask, false, null, true) as HudMask;
        m.ShowMask(100, 0, 0.0f, 0.5f, null, delegate ()
        {
        }, 0);

        MainTopPanel.Init(this);
        MainRightPanel.Init(this);
        MainMiddlePanel.Init(this);
        MainBottomPanel.Init(this);
        ReqWeb();       
        Instance = this;
        // NestCommonPanel starts hidden while NoNestCommonPanel is forced active, so the screen
        // opens in its non-nested state.
        NestCommonPanel.gameObject.SetActive(false);

        if (!NoNestCommonPanel.activeSelf)
        {
            NoNestCommonPanel.SetActive(true);
        }


        // A HUD recorded on the way back from battle is reopened instead of sending
        // ONLY_SHOW_MAIN, which MainBottomPanel.UpdateUI listens for.
        if (GameRunningData.Instance.BattleToMainHud != HudType.None)
        {
            HudManager.Instance.OpenHud(GameRunningData.Instance.BattleToMainHud, false, null, true);
        }
        else
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.ONLY_SHOW_MAIN.ToString());
        }

        //播放背景音乐
        AudioManager.Instance.PlayMusic("Music/Map", 0.5f);
        
        // Runs the level check once on entry, so a level already above the stored one plays the
        // upgrade panel here.
        OnUpdateTopUI();
        
        if (GameRunningData.Instance.LastGameFailed)
        {
            FailGuide.Instance.TriggerFailedGuide();
            // Cleared right after the guide fires so the next Init does not trigger it again.
            GameRunningData.Instance.LastGameFailed = false;
        }

        if (GameRunningData.Instance.JustPassChapterId != 0)
        {
            // Plot ids are the chapter id plus 100000: chapter 3 triggers plot 100003. The reset
            // below stops it from replaying on the next Init.
            int chapterId = 100000 + GameRunningData.Instance.JustPassChapterId;
            PlotManager.Instance.TriggerPlot(chapterId, null, string.Empty);
            //重置chaperId
            GameRunningData.Instance.JustPassChapterId = 0;
        }

        TownPopAwardPanel.Init(this);
    }
    
    /// <summary>
    /// Each registration here is paired with a ReleaseListener call using the same message, handler
    /// and type arguments; keep the two lists in step when adding messages.
    /// REC_SERVER_CONTROL_SUCCESS is also heard by MainBottomPanel, so one broadcast updates both
    /// panels.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EXP.ToString(), OnUpdateTopUI);

        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TILI.ToString(), OnUpdateTopUI);

        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.BUY_FULI_GIFT_SUCCESS.ToString(), OnBuyFuLiGiftSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);  
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
        BroadcastMsg.Instance.AddListener<byte>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);


        TownPopAwardPanel.AddListener();

        BroadcastMsg.Instance.AddListener<HudBase, Callback>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), OnStartOpenNestPanel);
        BroadcastMsg.Instance.AddListener<HudBase, Callback>(MSG_HUD.START_CLOSE_NEST_PANEL.ToString(), OnStartCloseNestPanel);

        MainTopPanel.AddListener();
        MainMiddlePanel.AddListener();
        MainBottomPanel.AddListener();
        
        // Both messages are broadcast by this class's own nest chain; these listeners pass them on
        // to MainMiddlePanel.
        BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), OnOpenNestComplete);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CLOSE_NEST_COMMON_PANEL.ToString(), PlayCloudAnim);
    }
    
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EXP.ToString(), OnUpdateTopUI);

        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TILI.ToString(), OnUpdateTopUI);

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.BUY_FULI_GIFT_SUCCESS.ToString(), OnBuyFuLiGiftSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
        BroadcastMsg.Instance.ReleaseListener<byte>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);

        TownPopAwardPanel.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener<HudBase, Callback>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), OnStartOpenNestPanel);
        BroadcastMsg.Instance.ReleaseListener<HudBase, Callback>(MSG_HUD.START_CLOSE_NEST_PANEL.ToString(), OnStartCloseNestPanel);

        MainTopPanel.ReleaseListener();
        MainMiddlePanel.ReleaseListener();
        MainBottomPanel.ReleaseListener();


        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), OnOpenNestComplete);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLOSE_NEST_COMMON_PANEL.ToString(), PlayCloudAnim);

    }
    
    public void UpdateUserInfoData()
    {
    }
    
    /// <summary>
    /// The capacity tip plays only when the value changed, but the top UI is refreshed either way.
    /// </summary>
    public void OnUpdateFightCapacity(int oldValue, int newValue)
    {       
        if (oldValue != newValue)
        {
            FightingCapacityTipPanel.Play(oldValue, newValue);
        }

        OnUpdateTopUI();
    }
        
    /// <summary>
    /// Storing the level in PlayerPrefs is what stops OnUpdateTopUI from playing the same upgrade
    /// again.
    /// </summary>
    public void OnUpgradeLevel(int lv)
    {       
        UpgradeLevelPanel.Play(lv);
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.CurUserLv.ToString(), lv, false);       
    }

    /// <summary>
    /// The upgrade branch fires when the login level is above 1 and above the stored level, which
    /// defaults to 1. With 4 stored and a level of 5, the upgrade panel plays and 5 is stored, so
    /// the next call sees 5 &gt; 5 as false. A level of 1 never triggers it.
    /// </summary>
    public void OnUpdateTopUI()
    {
        // Nothing is refreshed before login data exists.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }

        int newLv = ProxyUser.Instance.RecLogin.UserInfo.Lv;
        if (newLv > 1 && (newLv > PlayerPrefsUtil.GetInt(PlayerPrefsEnum.CurUserLv.ToString(), 1, false)))
        {           
            OnUpgradeLevel(newLv);
            ProxyUser.Instance.HandleLoverActiveFlag();
            ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Player_Level, newLv.ToString(), string.Empty, string.Empty);
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.UserLevel, ProxyUser.Instance.RecLogin.UserInfo.Lv, 0, TaskAchieveType.Normal, true);
        }

        MainTopPanel.UpdateUI();
        MainBottomPanel.UpdateUI();
    }
    
    public void OnUpgradeUserVip()
    {
        OnUpdateTopUI();
    }
    
    /// <summary>
    /// Close chain: the HUD closes itself, then CloseHudPanelCallback moves NoNestCommonPanel back
    /// and reverses the NestCommonPanel tween. Next the effects play and CloseNestPanelCallback
    /// finishes.
    /// </summary>
    public void OnStartCloseNestPanel(HudBase hud, Callback closeNestPanelSuccessCallback)
    {
        _hud = hud;
        _closeNestPanelSuccessCallback = closeNestPanelSuccessCallback;

        _hud.ClosePanel(CloseHudPanelCallback);
    }

    void CloseHudPanelCallback()
    {
        SetNoNestCommonPanelDisplay(true);
        // Passes true here, where the open path passes false for the same tween.
        NestCommonPanel.DoTween(PanelEffectDelay, true, CloseNestCommonPanelCallback);
    }

    /// <summary>
    /// Only the first effect carries the completion callback, so with an empty list
    /// CloseNestPanelCallback never runs. The close broadcast goes out at once, without waiting for
    /// the effects, and starts PlayCloudAnim through the listener.
    /// </summary>
    public void CloseNestCommonPanelCallback()
    {
        for (int i = 0; i < OpenNestPanelEffects.Count; i++)
        {
            if (i == 0)
            {
                OpenNestPanelEffects[i].Do(0, true, CloseNestPanelCallback);
            }
            else
            {
                OpenNestPanelEffects[i].Do(0, true);
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.CLOSE_NEST_COMMON_PANEL.ToString());
    }

    public void CloseNestPanelCallback()
    {
        if (_closeNestPanelSuccessCallback != null)
        {
            // Cleared after the call so a repeated completion does not run the caller's callback
            // twice.
            _closeNestPanelSuccessCallback();
            _closeNestPanelSuccessCallback = null;
        }

        HudManager.Instance.NotifyCloseHud(_hud);
    }

    /// <summary>
    /// Open chain: the HUD is hidden and bound to NestCommonPanel. If DoTweenAtInitt is false, this
    /// method does nothing further.
    /// </summary>
    public void OnStartOpenNestPanel(HudBase hud, Callback openNestPanelSuccessCallback)
    {
        _hud = hud;
        _openNestPanelSuccessCallback = openNestPanelSuccessCallback;

        _hud.HideHud();

        NestCommonPanel.Init(_hud);

        if (_hud.DoTweenAtInitt)
        {
            // If another HUD already occupies this level type, it is closed and the chain jumps
            // straight to the final step, skipping the effects and the NestCommonPanel tween.
            HudBase hudBase = HudManager.Instance.GetHudByLevelType(hud.HudLevelType);
            if (hudBase != null)
            {
                hudBase.ClosePanel(OpenNestCommonPanelCallback);
            }
            else
            {
                for (int i = 0; i < OpenNestPanelEffects.Count; i++)
                {
                    if (i == 0)
                    {
                        // As on the close path, only the first effect carries the callback; with
                        // an empty list the chain stops here.
                        OpenNestPanelEffects[i].Do(0, false, OpenNestPanelCallback);
                    }
                    else
                    {
                        OpenNestPanelEffects[i].Do(0, false);
                    }
                }
            }
        }
    }

    void OpenNestPanelCallback()
    {
        // With no current HUD, the decorations default to shown.
        if (_hud != null)
        {
            NestCommonPanel.SetDecoratesActive(_hud.NestCommonDecorate);
        }
        else
        {
            NestCommonPanel.SetDecoratesActive(true);
        }

        NestCommonPanel.DoTween(PanelEffectDelay, false, OpenNestCommonPanelCallback);
    }

    /// <summary>
    /// Final open step: NoNestCommonPanel is moved off-screen and the open is broadcast before the
    /// HUD opens its panel with the caller's success callback.
    /// </summary>
    void OpenNestCommonPanelCallback()
    {
        SetNoNestCommonPanelDisplay();


        BroadcastMsg.Instance.Broadcast(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString());
        _hud.OpenPanel(_openNestPanelSuccessCallback);
    }

    void OnBuySuccess()
    {
        MainRightPanel.UpdateUI();
    }

    void OnBuyFuLiGiftSuccess(int giftId)
    {
        MainBottomPanel.FuLiPanel.UpdateUI();
    }

    void OnOpenNestComplete()
    {
        MainMiddlePanel.OnOpenNestComplete();
    }
    
    void PlayCloudAnim()
    {
        MainMiddlePanel.PlayCloudAnim();
    }

    void OnLoginSuccess()
    {
        MainRightPanel.UpdateUI();
        MainBottomPanel.FuLiPanel.UpdateUI();
    }

    void OnServerControlSuccess()
    {
        MainRightPanel.UpdateUI();
    }

    void OnGetNewCard(byte cardId)
    {
        MainRightPanel.UpdateUI();
    }
    #region Don't Touch
    private bool _handCloseNoNestCommon;

    public bool HandCloseNoNestCommon
    {
        set
        {
            _handCloseNoNestCommon = value;            
        }
        get
        {
            return _handCloseNoNestCommon;
        }
    }    

    /// <summary>
    /// Hides the panel by moving it to x = 10000 and shows it by putting it back at the origin, so
    /// its scripts stay active. On both paths it clears HandCloseNoNestCommon and returns true.
    /// </summary>
    public bool SetNoNestCommonPanelDisplay(bool enter = false)
    {
        if (enter)
        {
            _tempVec = new Vector3(0,0,0);
        }

        else
        {
            _tempVec = new Vector3(10000, 0, 0);
        }
        if (NoNestCommonPanel.transform.localPosition != _tempVec)
        {
            NoNestCommonPanel.transform.localPosition = _tempVec;
            HandCloseNoNestCommon = false;
            return true;
        }
        HandCloseNoNestCommon = false;
        return true;
    }

    #endregion
}
