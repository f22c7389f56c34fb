/*
 * Builds the integral shop grid from the first eight JiFengShopData entries, marking an item
 * bought when the user's flag dictionary holds 1 for its ID. UpdateUI schedules a Refresh at the
 * next daily refresh hour in server time and then draws. Refresh clears the bought flags locally
 * and redraws. Items are borrowed from a pool and returned before each redraw.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemPanel : MonoBehaviour
{
    public UIGrid m_grid;
    private List<ShopItem> m_shopitemlists = new List<ShopItem>();
    public SHOP_TYPE m_shoptype;

    public void Init(HudBase manager, SHOP_TYPE type)
    {
        m_shoptype = type;

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (DataManager.JiFengShopData == null)
        {
            return;
        }

        ScheduleRefresh();
        ShowItems();
    }

    public void ResetShopItem()
    {
        Refresh();
    }

    public void OnBuyItemResponse(int id)
    {
        for (int i = 0; i < m_shopitemlists.Count; i++)
        {
            // Every item with a matching ID is notified, since the loop does not stop at the first
            // match.
            if (m_shopitemlists[i].GetShopData().ID.Equals(id))
            {
                m_shopitemlists[i].OnBuyItemResponse();
            }
        }
    }

    private void ScheduleRefresh()
    {
        System.DateTime dateTimeNow = ServerTime.Instance.GetTime();
        // The refresh moment is today at the configured hour, measured in server time.
        System.DateTime dateTime = new System.DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, DataManager.JiFengShopData[0].Hour, 00, 0);
        System.TimeSpan timeSpan = dateTime - dateTimeNow;

        // For example, with the hour set to 5, a time of 03:30 waits 5400 s, while 06:00 rolls
        // over to tomorrow's 05:00 and waits 82800 s. Invoke counts these seconds in Unity's
        // scaled game time.
        if (timeSpan.TotalSeconds >= 0)
        {
            // The IsInvoking check stops repeated UpdateUI calls from stacking several pending
            // refreshes.
            if (!IsInvoking("Refresh"))
            {
                Invoke("Refresh", (float)timeSpan.TotalSeconds);
            }
        }
        else
        {

            System.DateTime dateTime2 = dateTime.AddDays(1);
            System.TimeSpan timeSpan2 = dateTime2 - dateTimeNow;
            if (!IsInvoking("Refresh"))
            {
                Debug.Log("明日5点刷新");
                Invoke("Refresh", (float)timeSpan2.TotalSeconds);
            }
        }
    }

    /// <summary>
    /// This method is called by name through Invoke, so renaming it would silently stop the daily
    /// refresh.
    /// </summary>
    private void Refresh()
    {
        Debug.Log("Refresh");
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }
        // An empty dictionary marks every item as unbought. No new refresh is scheduled here; the
        // next one is set only when UpdateUI runs again.
        ProxyUser.Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();
        ShowItems();
    }

    private void ShowItems()
    {
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }
        if (ProxyUser.Instance.RecGetUserIntegralData.info.flag == null)
        {
            ProxyUser.Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();
        }

        ReturnResource();

        // The count of eight is fixed, so JiFengShopData must hold at least eight entries.
        for (int i = 0; i < 8; i++)
        {
            ShopData shopdata = DataManager.JiFengShopData[i];

            bool isbuy = IsBuy(ProxyUser.Instance.RecGetUserIntegralData.info.flag, shopdata.ID);
            GameObject prefab = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/" + "HudIntegralShop" + "/" + "IntegralShopItem", true);
            prefab.transform.parent = m_grid.transform;
            prefab.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
            ShopItem shopitem = prefab.GetComponent<ShopItem>();
            shopitem.Init(this, shopdata, m_shoptype, isbuy);
            m_shopitemlists.Add(shopitem);
        }

        m_grid.repositionNow = true;
    }

    private bool IsBuy(Dictionary<int, int> hasbuyitemlists, int id)
    {

        // Only a value of exactly 1 counts; for example, with {101:1, 102:0}, item 101 is bought
        // and item 102 is not.
        if (hasbuyitemlists.ContainsKey(id) && hasbuyitemlists[id] == 1)
        {
            return true;
        }

        return false;
    }

    public void ReturnResource()
    {
        for (int i = 0; i < m_shopitemlists.Count; i++)
        {
            // Each item clears its own resources before it goes back to the pool under the same
            // key that ShowItems used to borrow it.
            m_shopitemlists[i].ReturnResource();
            PoolManager.Instance.ReturnResource(ResourceType.Hud + "/" + "HudIntegralShop" + "/" + "IntegralShopItem", m_shopitemlists[i].gameObject);
        }
        m_shopitemlists.Clear();
    }
}
