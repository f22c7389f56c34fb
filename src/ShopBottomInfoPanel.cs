/*
 * Draws the points shop's bottom strip, showing the daily refresh hour and the user's metal
 * balance, and sends the reset request for the integral shop. Text is drawn only when the panel
 * was given SHOP_TYPE.INTEGRAL_SHOP.
 */
using UnityEngine;

public class ShopBottomInfoPanel : MonoBehaviour 
{
    public UILabel points;
    public UILabel refreshtip;
    public UILabel coinnum;
    private SHOP_TYPE m_shoptype;

    public void Init(HudBase manager,SHOP_TYPE type)
    {
        m_shoptype = type;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Nothing is drawn until ShopData has loaded.
        if (DataManager.ShopData == null)
        {
            return;
        }

        if (m_shoptype.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
            // The refresh hour comes from the first JiFen shop entry; for example, Hour 5 puts
            // "5:00" into the tip.
            refreshtip.text = string.Format("[623223]每日凌晨[-][ef1e02]{0}:00[-][623223]自动刷新[-]", DataManager.JiFengShopData[0].Hour);
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                // Both labels show the same metal value, and only once the user's integral data
                // exists.
                coinnum.text = coinnum.text = ProxyUser.Instance.RecGetUserIntegralData.info.metal.ToString();
                points.text = ProxyUser.Instance.RecGetUserIntegralData.info.metal.ToString();
            }
            
        }
    }

    public void ResetShopItem()
    {
        if (m_shoptype.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
            ReqResetIntegralShop request = new ReqResetIntegralShop();
            request.HttpRequest();
        }
    }
}
