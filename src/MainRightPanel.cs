/*
 * Right strip of the main HUD. It initialises the gift-pack sub-panel and refreshes it once login
 * data exists, and its shop button opens the shop on the DaoJu tab after the unlock check.
 */
using UnityEngine;

public class MainRightPanel : MonoBehaviour
{
    public MainLiBaoPanel MainLiBaoPanel;

    public void Init(HudMain manager)
    {
        MainLiBaoPanel.Init();
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Without a login record the sub-panel is left untouched.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }
        MainLiBaoPanel.UpdateUI();
    }

    public void Invoke_OpenZhaoMuPanel()
    {

    }
    public void Invoke_OpenShopPanel()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }
        HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
        if (hud != null)
        {
            hud.SetData(HudShopType.DaoJu);
        }
    }
}
