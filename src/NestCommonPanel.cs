/*
 * Shared header panel for nested huds. It shows the hosting hud's background and name plus the
 * player's fight capacity, coins, gems and VIP badge, and refreshes on gold, fight capacity and
 * VIP broadcasts while enabled. Init stores the hosting hud, which every refresh reads. Its close
 * action either reopens a remembered former hud or closes the hosting hud and broadcasts a return
 * to the main view. Its shop and VIP buttons route to the shop or gift bag huds.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Broadcast;
public class NestCommonPanel : MonoBehaviour
{
    public UI2DSprite BacSprite;
    public List<PanelEffect> PanelEffectEnters;
    public UI2DSprite TitleSprite;
    public UILabel TitleLabel;
    public Vector3 FightingCapacity;
    public UILabel ZDL, CurCoins, CurGems;
    private HudType _formerHud;
    public UI2DSprite VipSprite;
    public GameObject VipEffect;
    public UI2DSprite[] VipEffectSprites;
    public List<GameObject> Decorates;
    private HudBase _hud;
    /// <summary>
    /// Hud to reopen instead of closing the hosting hud, cleared once that hud opens. The shop
    /// route sets it on HudMain's panel.
    /// </summary>
    public HudType formerHud
    {
        get { return _formerHud; }
        set { _formerHud = value; }
    }

    /// <summary>
    /// UpdateUI reads _hud, so Init has to run before any refresh.
    /// </summary>
    public void Init(HudBase hud)
    {
        _hud = hud;
        VipEffect.SetActive(false);
        UpdateUI();
    }


    /// <summary>
    /// All three broadcasts trigger a full UpdateUI. OnDisable releases the same handlers so a
    /// hidden panel stops refreshing.
    /// </summary>
    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateUI);

        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);
        UpdateUI();
    }
    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateUI);

        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);
    }

    /// <summary>
    /// 给外部Hud 调用的控制装饰Effect的active
    /// </summary>
    /// <param name="active"></param>
    public void SetDecoratesActive(bool active)
    {
        foreach (GameObject go in Decorates)
        {
            go.gameObject.SetActive(active);
        }
    }

    private void UpdateUI()
    {
        // Loads the background only when none is set or its name differs from the hud's
        // BackgroundNameIfNest. An empty name falls back to NestBackground.
        if (BacSprite.sprite2D == null || (BacSprite.sprite2D != null && BacSprite.sprite2D.name != _hud.BackgroundNameIfNest))
        {
            Sprite sprite = null;
            if (string.IsNullOrEmpty(_hud.BackgroundNameIfNest))
            {
                sprite = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/NestBackground");
            }
            else
            {
                sprite = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/" + _hud.BackgroundNameIfNest);
            }
            BacSprite.sprite2D = sprite;
        }

        if (ProxyUser.Instance.RecLogin != null)
        {
            ZDL.text = Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, ProxyUser.Instance.RecLogin.UserInfo.Defence, ProxyUser.Instance.RecLogin.UserInfo.Health).ToString();
        }
        if (ProxyUser.Instance.RecLogin != null)
        {
            float coins = ProxyUser.Instance.RecLogin.UserInfo.Silver;
            // Values from 999999 up are shown in units of 10000 with one decimal: 1234567 gives
            // 123 + 0.4567, printed as 123.5w.
            if (coins < 999999)
            {
                CurCoins.text = coins.ToString();
            }
            else
            {
                CurCoins.text = ((int)(coins / 10000) + (coins % 10000 / 10000)).ToString("0.0") + "w";
            }

            float gems = ProxyUser.Instance.RecLogin.UserInfo.Gold;
            // Gems switch to the same format from 9999: 12345 gives 1 + 0.2345, printed as 1.2w.
            if (gems < 9999)
            {
                CurGems.text = gems.ToString();
            }
            else
            {
                CurGems.text = ((int)(gems / 10000) + (gems % 10000 / 10000)).ToString("0.0") + "w";
            }
        }

        TitleSprite.gameObject.SetActive(false);
        TitleLabel.text = _hud.HudName;
        // Without login data, the VIP sprite and effect keep their previous state.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }
        // The sprite path uses the VipType enum name. The effect is shown and tinted for any tier
        // except NoneVip.
        VipSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Vip/" + ProxyUser.Instance.RecLogin.UserInfo.VipType.ToString());

        ///vip特效
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
        {
            VipEffect.SetActive(false);
        }
        else
        {
            VipEffect.SetActive(true);
            foreach (UI2DSprite item in VipEffectSprites)
            {
                item.color = Common.SetVipEffectColor();
            }
        }
    }
    public void OnUpdateFightCapacity(int oldValue, int newValue)
    {
        UpdateUI();
    }

    /// <summary>
    /// Activates the panel unless rewinding, then kills and restarts each effect's tween. Null
    /// entries are skipped and only the first effect receives the callback, so it fires once, or
    /// never if that entry is null or the list is empty.
    /// </summary>
    public void DoTween(float panelEffectDelay = 0, bool rewind = false, DG.Tweening.Core.TweenCallback doTweenCallback = null)
    {
        if (!rewind && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        for (int i = 0; i < PanelEffectEnters.Count; i++)
        {
            if (PanelEffectEnters[i] != null)
            {
                PanelEffectEnters[i].Trans.DOKill();
                if (i == 0)
                {
                    PanelEffectEnters[i].Do(panelEffectDelay, rewind, doTweenCallback);
                }
                else
                {
                    PanelEffectEnters[i].Do(panelEffectDelay, rewind, null);
                }
            }
        }
    }

    /// <summary>
    /// formerHud is cleared only when OpenHud returns a hud, so a failed open keeps it for the next
    /// try. The callback is assigned before Invoke_Close so it is in place when the close finishes.
    /// </summary>
    public void Invoke_Close()
    {
        {
            if (formerHud != HudType.None)
            {
                HudBase hud = HudManager.Instance.OpenHud(formerHud, false);
                if (hud != null)
                {
                    formerHud = HudType.None;
                }
            }
            else
            {
                _hud.Invoke_CloseCallback = CloseNestPanelOverCallback;
                _hud.Invoke_Close();

            }
        }
    }

    void CloseNestPanelOverCallback()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ONLY_SHOW_MAIN.ToString());
    }

    /// <summary>
    /// Targets the tier above the current one. Diamond maps back to NoneVip, which shows a limit
    /// tip and no gift bag. The gift bag hud opens with the first matching entry's Id.
    /// </summary>
    public void Invoke_OpenVipGiftBagPanel()
    {
        VipType vipType = VipType.NoneVip;
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
        {
            vipType = VipType.SilverVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.SilverVip)
        {
            vipType = VipType.GoldVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.GoldVip)
        {
            vipType = VipType.DiamondVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.DiamondVip)
        {
            vipType = VipType.NoneVip;
        }

        List<GiftBagData> items = null;
        if (vipType == VipType.SilverVip)
        {
            items = DataManager.GetGiftBagData(GiftBagType.BuySilverVIP);
        }
        else if (vipType == VipType.GoldVip)
        {
            items = DataManager.GetGiftBagData(GiftBagType.BuyGoldVIP);
        }
        else if (vipType == VipType.DiamondVip)
        {
            items = DataManager.GetGiftBagData(GiftBagType.BuyDiamondVIP);
        }
        else if (vipType == VipType.NoneVip)
        {
            HudTips.Instance.PlayTip("VIP等级已达上限");
        }
        if (items != null && items.Count > 0)
        {
            HudBuyGiftBag hud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true) as HudBuyGiftBag;
            hud.SetData(items[0].Id);
        }

    }

    /// <summary>
    /// Blocked with a tip while the shop system is locked. When the hosting hud is not the shop, it
    /// is remembered as HudMain's former hud so that closing the shop returns to it. Otherwise the
    /// hosting shop is simply given the new type.
    /// </summary>
    public void OpenHudBuyGemAndCoin(HudShopType type)
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }
        if (_hud.HudType != HudType.HudShop)
        {
            HudMain.Instance.NestCommonPanel.formerHud = _hud.HudType;
            HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop, false) as HudShop;
            if (hud != null)
            {
                hud.SetData(type);
            }
        }
        else
        {
            ((HudShop)_hud).SetData(type);
        }
    }

    public void Invoke_OpenBuySilver()
    {
        OpenHudBuyGemAndCoin(HudShopType.ZhaoCai);
    }

    public void Invoke_OpenBuyGold()
    {
        OpenHudBuyGemAndCoin(HudShopType.ChongZhi);
    }
}
