/*
 * One resource-level entry on the HudResources screen, tied through ResourceLevelType to a
 * NewLevelData row and to its entry in ProxyUser.RecResourceLevelInfo. SetData derives the uses
 * left and the cooldown remaining since the last fight; Update counts the cooldown down each
 * frame. The two Invoke methods check level, uses and, for entering, cooldown before loading the
 * Test scene or opening HudPrompt.
 */
using System;
using UnityEngine;

public class ResourcesLevelPanel : MonoBehaviour
{
    private HudResources _manager;
    public ResourceLevelType ResourceLevelType;
    public int CanPassTimes;
    public long LastFightTimeRop;
    /// <summary>
    /// Seconds of cooldown left, never negative after SetData; Update lowers it while _isCD is set.
    /// </summary>
    public double _remindSecond;
    private bool _isCD;

    private NewLevelData _levelData;

    #region UI

    public UILabel LvLimitLbl;
    public GameObject LevelComplete;
    public UI2DSprite BtnSprite;

    public UILabel TipsLbl;

    public UILabel CountDownLbl;
    public GameObject CountDownRoot;

    #endregion

    //初始化
    public void Init(HudResources manager)
    {
        _manager = manager;
        _levelData = DataManager.NewLevelData.GetObject((int)ResourceLevelType, true);
        // Every info entry whose type matches this panel is applied, so if types repeat, the last
        // entry wins.
        for (int i = 0; i < ProxyUser.Instance.RecResourceLevelInfo.info.Count; i++)
        {
            if (ProxyUser.Instance.RecResourceLevelInfo.info[i].type == (int)ResourceLevelType)
            {
                SetData(ProxyUser.Instance.RecResourceLevelInfo.info[i].leftnum,
                    DateTime.Parse(ProxyUser.Instance.RecResourceLevelInfo.info[i].lasttime));
                int time = Util.GetCurrentTime(); 
            }
        }
        
    }

    public void SetData(int remindNum,DateTime lastFightTime)
    {
        CanPassTimes = remindNum;
        TimeSpan sp = ServerTime.Instance.GetTime() - lastFightTime;
        // Remaining cooldown is the static cooldown minus the seconds since the last fight: 600
        // minus 150 elapsed leaves 450, and anything past 600 elapsed clamps to 0.
        _remindSecond = Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_COOL_DOWN_TIME) - sp.TotalSeconds;
        if (_remindSecond < 0)
        {
            _remindSecond = 0;
        }
        // The timer is hidden only when the cooldown is over and uses remain; with 0 uses, _isCD
        // starts true and the next Update clears it.
        if (_remindSecond <= 0 && remindNum > 0)
        {
            _isCD = false;
            CountDownRoot.SetActive(false);
        }
        else
        {
            _isCD = true;
            CountDownRoot.SetActive(true);
        }
        UpdateUI();
    }

    private void Update()
    {
        if (_isCD)
        {
            _remindSecond -= Time.deltaTime;
            if (_remindSecond <= 0 || CanPassTimes == 0)
            {
                _isCD = false;
                CountDownRoot.SetActive(false);
            }
            UpdateCoundDownDisplay();
        }
    }

    private void UpdateUI()
    {
        UpdateLockDisplay();
        UpdateRemindDisplay();
        UpdateCoundDownDisplay();
    }

    //解锁显示
    public void UpdateLockDisplay()
    {
        // Unlocked panels show the uses tip; locked panels hide it and show the required level
        // wrapped in NGUI colour tags.
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv >= _levelData.UnlockLevel)
        {
            LvLimitLbl.transform.parent.gameObject.SetActive(false);
            TipsLbl.gameObject.SetActive(true);
        }
        else
        {
            LvLimitLbl.transform.parent.gameObject.SetActive(true);
            TipsLbl.gameObject.SetActive(false);
            LvLimitLbl.parent.gameObject.SetActive(true);
            LvLimitLbl.text = "[fee11b]" + _levelData.UnlockLevel.ToString() + "[-]级解锁";
        }
    }

    //剩余次数
    public void UpdateRemindDisplay()
    {
        if (CanPassTimes == 0)
        {
            TipsLbl.text  = "[623223]今日次数已用完[-]";
            BtnSprite.color = Color.black;
        }
        else
        {
            TipsLbl.text  = "[623223]今日剩余[-][ef1e02]" + CanPassTimes.ToString() + "[-][623223]次[-]";
        }

        // The complete marker shows only for an unlocked level with no uses left.
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv < _levelData.UnlockLevel)
        {
            LevelComplete.SetActive(false);
        }
        else if (CanPassTimes == 0)
        {
            LevelComplete.SetActive(true);
        }
        else
        {
            LevelComplete.SetActive(false);
        }
    }
    public void UpdateCoundDownDisplay()
    {
        // The cast drops the fraction, so 59.9 seconds shows as 59.
        CountDownLbl.text = "战斗冷却: " + Util.ToTimeMinutes((int)_remindSecond);
    }

    public void Invoke_OpenLevel()
    {
        // Checks run in order: level, then uses, then cooldown. The first one that fails shows its
        // tip and stops.
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv < _levelData.UnlockLevel)
        {
            HudTips.Instance.PlayTip("达到" + _levelData.UnlockLevel.ToString() + "级后解锁", 1, 0, false);
            return;
        }
        if (CanPassTimes == 0)
        {
            HudTips.Instance.PlayTip("今日次数已用完", 1, 0, false);
            return;
        }
        if (_isCD)
        {
            HudTips.Instance.PlayTip("请稍后再来", 1, 0, false);
            return;
        }
        // Before loading the Test scene, it records which hud to return to, clears the room state,
        // and sets the level id and SingleTest mode on shared singletons.
        GameRunningData.Instance.BattleToMainHud = _manager.HudType;
        ProxyRoom.Instance.RoomState = null;
        ConfigManager.Instance.TestLevel = _levelData.Id;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);
    }

    //一键完成
    public void Invoke_YiJianWanCheng()
    {
        // The one-click action checks level and uses but not the cooldown, then passes the type
        // and uses left to HudPrompt.
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv < _levelData.UnlockLevel)
        {
            HudTips.Instance.PlayTip("达到" + _levelData.UnlockLevel.ToString() + "级后解锁", 1, 0, false);
            return;
        }
        if (CanPassTimes == 0)
        {
            HudTips.Instance.PlayTip("今日次数已用完", 1, 0, false);
            return;
        }
        HudPrompt hud = HudManager.Instance.OpenHud(HudType.HudPrompt) as HudPrompt;
        hud.SetData((int)ResourceLevelType, CanPassTimes);
    }
}
