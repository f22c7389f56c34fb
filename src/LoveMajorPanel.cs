/*
 * Runs the ShuangXiu tab. It shows the remaining count out of the daily max, a recovery countdown,
 * and VIP tips. SetData works out the seconds left from the last time and the recovery constant.
 * Update then counts that down every frame. Invoke_Major and Invoke_FastMajor share the same gate
 * order: system unlocked, lover unlocked (otherwise a tip with its conditions), animation, hud not
 * opening or closing, count above zero (otherwise the buy tips). Then each sends a request, for
 * one use or for all remaining uses. PlayShuangXiuSuccessEffect is the feedback after success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoveMajorPanel : MonoBehaviour
{  
    private LoveRightPanel _manager;
    public UILabel RemindTimingLbl;
    public UILabel CurMaxMajorCount;
    public UILabel VipTips;
    public Animator NormalAnim;
    public Animator FastAnim;
    public ParticleSystem ShuangXiuFx;
    /// <summary>
    /// Countdown seconds, clamped at 0. It is reduced by frame time while _isCD is true.
    /// </summary>
    private double _remindSecond;
    private int _curRemindCount;

    private bool _isCD;

    public void Init(LoveRightPanel manager)
    {
        // The owner is kept because the button handlers reach the selected lover, the hud type and
        // the tip box through _manager.Manager.
        _manager = manager;

        RemindTimingLbl.text = "[613923]00:00:00[-]";
        NormalAnim.gameObject.SetActive(false);
        FastAnim.gameObject.SetActive(false);
        ShuangXiuFx.gameObject.SetActive(false);
        SetData();
    }

    public void SetData()
    {
        // Common.LongLongTime goes through DateTime.Parse, which throws FormatException if it is
        // not a valid date text.
        SetData(ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt, DateTime.Parse(Common.LongLongTime));
    }

    public void SetData(int remindCount,DateTime lastMajorTime)
    {
        TimeSpan curSpan = ServerTime.Instance.GetTime() - lastMajorTime;
        // For example, a recovery time of 3600 with 1000 seconds elapsed leaves 2600, and the CD
        // is on. Past the full time, the value clamps to 0 and the CD is off.
        _remindSecond = Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_RECOVERY_TIME) - curSpan.TotalSeconds;
        if (_remindSecond <= 0)
        {
            _remindSecond = 0;
            _isCD = false;
        }
        else
        {
             _isCD = true;
        }
        _curRemindCount = remindCount;
        UpdateUI();
    }

    public void UpdateUI()
    {
        RemindTimingLbl.text = "[613923]" + Util.ToTimeMinutes((int)_remindSecond) + "[-]";
        CurMaxMajorCount.text = "[ca0f00]"+_curRemindCount.ToString()+"[-][613923]/" + Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY).ToString() + "[-]";
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
        {
            VipTips.gameObject.SetActive(true);
        }
        else
        {
            VipTips.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (_isCD)
        {
            _remindSecond -= Time.deltaTime;
            if (_remindSecond <= 0)
            {
                _isCD = false;
                _remindSecond = 0;
            }
        }
        // The label is redrawn every frame, even after the countdown has stopped at zero.
        RemindTimingLbl.text = "[613923]" + Util.ToTimeMinutes((int)_remindSecond) + "[-]";
    }

    public void Invoke_Major()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            _manager.Manager.LoveTips.PlayTip(SystemUtil.GetLockTip(SystemType.LoveSystem));
            return;
        }

        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
        {
            LoveData tar = DataManager.LoveData.GetObject(_manager.Manager.CurSelectId,true);
            // UnlockLikingValue is split on ';'. The first number is looked up as another lover
            // id, and the second appears in the tip as a level. Fewer than two numbers, or a lover
            // with Id 0, means no tip is shown.
            int[] Cost = Util.GetIntArrayFromString(tar.UnlockLikingValue, ';');
            if (tar.Id == 0 || Cost == null || Cost.Length < 2)
            {
                return;
            }
            int cID = Cost[0];
            LoveData cLove = DataManager.LoveData.GetObject(cID, true);
            string tips = string.Empty;
            tips += "攻略条件: ";

            if (cLove != null)
            {
                tips += string.Format("[fee11b]{0}定情≥{1}级\n", cLove.Name, Cost[1]);
            }
            if (tar != null)
            {
                tips += string.Format("                      玩家等级≥{0}级[-]", tar.UnlockUserLv);
            }

            _manager.Manager.LoveTips.PlayTip(tips);
            return;
        }

        // The animation starts before the hud and count checks, so it plays even when no request
        // is sent.
        NormalAnim.gameObject.SetActive(true);
        NormalAnim.Play("ShuangXiu",0,0);

        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
        {
            return;
        }
        if (HudManager.Instance.OpeningHuds.ContainsKey(_manager.Manager.HudType) || HudManager.Instance.ClosingHuds.ContainsKey(_manager.Manager.HudType))
        {
            return;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt <= 0)
        {
            HudBuyTips hud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
            // Invoke_Major is passed as the callback, so the same gates run again after a refresh.
            hud.SetData(VipRefreshType.ShuangXiuRefresh, string.Empty, null, Invoke_Major, null);
            return;
        }
        ProxyUser.Instance.ReqMajor(_manager.Manager.CurSelectId, 1, DataManager.LoveData.GetObject(_manager.Manager.CurSelectId, true).AddHappinessWhenMajor,false);
    }

    public void Invoke_FastMajor()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            _manager.Manager.LoveTips.PlayTip(SystemUtil.GetLockTip(SystemType.LoveSystem));
            return;
        }

        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
        {
            LoveData tar = DataManager.LoveData.GetObject(_manager.Manager.CurSelectId, true);
            int[] Cost = Util.GetIntArrayFromString(tar.UnlockLikingValue, ';');
            if (tar.Id == 0 || Cost == null || Cost.Length < 2)
            {
                return;
            }
            int cID = Cost[0];
            LoveData cLove = DataManager.LoveData.GetObject(cID, true);
            string tips = string.Empty;
            tips += "攻略条件: ";

            if (cLove != null)
            {
                tips += string.Format("[fee11b]{0}定情≥{1}级\n", cLove.Name, Cost[1]);
            }
            if (tar != null)
            {
                tips += string.Format("                      玩家等级≥{0}级[-]", tar.UnlockUserLv);
            }

            _manager.Manager.LoveTips.PlayTip(tips);
            return;
        }

        FastAnim.gameObject.SetActive(true);
        FastAnim.Play("ShuangXiu",0,0);

        // A non-VIP is sent to the first BuySilverVIP gift bag, if one exists. With no bag
        // configured, the flow goes on as it would for a VIP.
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
        {
            List<GiftBagData> list = null;

            list = DataManager.GetGiftBagData(GiftBagType.BuySilverVIP);
           
            if (list != null && list.Count >0)
            {
                HudBuyGiftBag hud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
                hud.SetData(list[0].Id, false, true, null);
                return;
            }
        }
        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
        {
            return;
        }

        if (HudManager.Instance.OpeningHuds.ContainsKey(_manager.Manager.HudType) || HudManager.Instance.ClosingHuds.ContainsKey(_manager.Manager.HudType))
        {
            return;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt <= 0)
        {
            HudBuyTips hud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
            hud.SetData(VipRefreshType.ShuangXiuRefresh, string.Empty, null, Invoke_FastMajor, null);
            return;
        }
        // Uses every remaining count at once and scales happiness to match. For example, 5 uses at
        // 10 each asks for 50.
        ProxyUser.Instance.ReqMajor(_manager.Manager.CurSelectId,ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt, DataManager.LoveData.GetObject(_manager.Manager.CurSelectId, true).AddHappinessWhenMajor * ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt,true);
    }

  

    public void PlayShuangXiuSuccessEffect(bool isOneKey)
    {
        ShuangXiuFx.gameObject.SetActive(true);
        // Clear then Play restarts the particles from scratch, even if a previous burst is still
        // running.
        ShuangXiuFx.Clear();
        ShuangXiuFx.Play(true);

        if (isOneKey)
        {
            AudioManager.PlaySound(AudioManager.OneKeyShuangXiuPath, 0.1f, 1f);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.ShuangXiuPath, 0.1f, 1f);
        }

    }  
}
