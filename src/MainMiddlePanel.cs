/*
 * Middle strip of the main HUD. Its Invoke_ handlers open feature HUDs through HudManager, and it
 * keeps the town cloud layer in step with day or night weather. Most handlers first check
 * SystemUtil and show the lock tip instead of opening. Three of them also request device
 * registration before opening. AddListener and ReleaseListener register and remove the same
 * weather handler, so they belong in pairs.
 */
using Broadcast;
using UnityEngine;

public class MainMiddlePanel : MonoBehaviour
{
    private HudMain _manager;
    public GameObject CloudRoot;
    public Animator CloudAnim;

    public void Init(HudMain manager)
    {
        _manager = manager;
        UpdateUI();
    }

    public void AddListener()
    {
        // While registered, each OPEN_NEST_COMMON_PANEL broadcast re-runs UpdateWeatherUI, so the
        // clouds follow weather changes made elsewhere.
        BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), UpdateWeatherUI);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), UpdateWeatherUI);
    }

    public void UpdateUI()
    {
        UpdateWeatherUI();
        PlayCloudAnim();
    }

    public void Invoke_OpenIntegralMatch()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.JiFenShai))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.JiFenShai));
            return;
        }
        // Registration is requested when there is no user id (-1) or IsReqName is false. The HUD
        // then opens from the ReqRegDevice callback, so it appears only after that request calls
        // back; otherwise it opens at once.
        if(ProxyUser.Instance.UserId == -1||!ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() =>
            {
                HudManager.Instance.OpenHud(HudType.HudIntegralMatch);
            });
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudIntegralMatch);
        }
    }

    public void Invoke_OpenDuelingCompetition()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.JueDouChang))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.JueDouChang));
            return;
        }
        // Same registration gate as the integral match handler.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() =>
            {
                HudManager.Instance.OpenHud(HudType.Hud3vs3Ready);
            });
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.Hud3vs3Ready);
        }
    }

    public void Invoke_OpenResources()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.Resource_FuBen))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.Resource_FuBen));
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudResources);
    }

    public void Invoke_OpenHudEliteLevel()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.EliteSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.EliteSystem));
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudEliteLevel);
    }

    public void Invoke_OpenHudLove()
    {
        HudManager.Instance.OpenHud(HudType.HudLove);
    }

    public void Invoke_OpenHudPaiHangBang()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.PaiHangBangSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.PaiHangBangSystem));
            return;
        }
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() =>
            {
                HudManager.Instance.OpenHud(HudType.HudPaiHangBang);
            });
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudPaiHangBang);
        }
    }

    public void Invoke_OpenHudCaveRush()
    {
    }

    public void Invoke_OpenFashionShop()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.XiaKeSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.XiaKeSystem));
            return;
        }
        // The as cast gives null if OpenHud returns something other than a HudFashionShop. The
        // panel is chosen only when the cast succeeds, and it opens on the Weapon item type.
        HudFashionShop hud = HudManager.Instance.OpenHud(HudType.HudFashionShop) as HudFashionShop;
        if (hud != null)
        {
            hud.OpenPanel(ItemType.Weapon);
        }
    }

    public void Invoke_OpenZhenBaoGe()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }
        // Opens the shop on its DaoJu tab, guarded the same way against a failed cast.
        HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
        if (hud != null)
        {
            hud.SetData(HudShopType.DaoJu);
        }
    }

    /// <summary>
    /// Local day/night flag that flips on every toggle; it starts true and is never read back from
    /// TownWeatherManager.
    /// </summary>
    private bool _CurisDay = true;
    /// <summary>
    /// Each call sends the opposite weather: the first call sets Night, the second Day, and so on.
    /// </summary>
    public void Invoke_ChangeWeather()
    {
        if(_CurisDay)
        {
            TownWeatherManager.Instance.SetWeather(WeatherType.Night);
            _CurisDay = !_CurisDay;
        }
        else
        {
            TownWeatherManager.Instance.SetWeather(WeatherType.Day);
            _CurisDay = !_CurisDay;
        }
    }

    public void OnOpenNestComplete()
    {
        // Resets layer 0 to the start of the Wait state, which re-arms PlayCloudAnim so the next
        // UpdateUI plays the clouds again.
        CloudAnim.Play("Wait",0,0.0f);
    }

    public void UpdateWeatherUI()
    {
        // Clouds are hidden only for Night; any other weather type shows them.
        if(TownWeatherManager.Instance.WeatherType == WeatherType.Night)
        {
            CloudRoot.SetActive(false);
        }
        else
        {
            CloudRoot.SetActive(true);
        }
    }

    public void PlayCloudAnim()
    {
        // Starts Play only from Wait, so repeated UpdateUI calls do not restart a cloud animation
        // that is already running.
        if(CloudAnim.GetCurrentAnimatorStateInfo (0).IsName("Wait"))
        {
            CloudAnim.Play("Play",0,0.0f);
        }
    }
}
