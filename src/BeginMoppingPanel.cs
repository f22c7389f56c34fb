/*
 * Shows the level's state before a mopping run and starts the run. Init stores the HudMopping
 * whose properties every other method reads, so it must be called before UpdateUI or any button
 * handler. UpdateUI draws the wanted item's progress, four drop previews and the TiLi label.
 * Invoke_BeginMopping checks TiLi and elite run counts, then hides this panel and hands control to
 * MoppingRunningPanel. The toggle writes straight into the manager's MoppingMultiply flag, which
 * both panels read.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeginMoppingPanel : MonoBehaviour
{
    HudMopping _manager;
    /// <summary>
    /// Icon for the wanted item, created on the first UpdateUI that has item data and then reused;
    /// it is only hidden, never destroyed.
    /// </summary>
    NewItem Item;
    public UILabel ItemNeedLbl;
    public UIToggle MoppingMultiplyToggle;
    public GameObject ItemRoot;
    public GameObject ItemsRoot;
    public UILabel MoppingMultiplyLbl;
    public UILabel TiLiZhiLbl;

    /// <summary>
    /// The four drop-preview slots, built on the first UpdateUI and refilled on every later one.
    /// </summary>
    List<NewItem> _items = new List<NewItem>();

    public void Init(HudMopping manager)
    {
        this._manager = manager;
        // Starts the toggle from the manager's flag, which defaults to true.
        this.MoppingMultiplyToggle.value = _manager.MoppingMultiply;
    }

    public void UpdateUI()
    {
        if (_manager.ItemData == null)
        {
            ItemNeedLbl.gameObject.SetActive(false);
            if (Item != null)
            {
                Item.gameObject.SetActive(false);
            }
            this.MoppingMultiplyLbl.text = "扫荡 [ffff00]" + _manager.CanMoppingNum.ToString() + "[-] 次";
        }
        else
        {
            ItemNeedLbl.gameObject.SetActive(true);

            this.MoppingMultiplyLbl.text = "扫荡 [ffff00]" + _manager.CanMoppingNum.ToString() + "[-] 次";

            // Counts items gained in the current run that are still held by MoppingRunningPanel,
            // e.g. 3 in the bag plus 2 gained against a need of 8 shows a shortage of 3.
            int curNum = Common.GetItemNumber(_manager.ItemData.ID) + _manager.MoppingRunningPanel.GetTempMoppingItems(_manager.ItemData.ID);
            if (curNum >= _manager.NeedItemNumber)
            {
                ItemNeedLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)_manager.ItemData.ItemQuality) + _manager.ItemData.Name + "[-]" + "[ffff00]已足够[-]";
            }
            else
            {
                ItemNeedLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)_manager.ItemData.ItemQuality) + _manager.ItemData.Name + "[-]" + "[ffff00]还差" + (_manager.NeedItemNumber - curNum) + "个[-]";
            }

            if (Item == null)
            {
               Item = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(
                    ResourceType.Hud + "/Items/Item", 0))).GetComponent<NewItem>();
            }
            // Parent, position, scale and alignment are reapplied on every call, not only when the
            // icon is created.
            Item.transform.parent = ItemRoot.transform;
            Item.transform.localPosition = Vector3.zero;
            Item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            Item.m_alignment = AlignMentType.OnlyPic;
            Item.gameObject.SetActive(true);
            Item.Init(_manager.ItemData.ID, curNum, false);
        }

        // The list is created with the field, so the slots are built only on the first call; they
        // sit 75 units apart at x = 0, 75, 150, 225.
        if (_items == null || _items.Count == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                NewItem item = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(
                     ResourceType.Hud + "/Items/Item", 0))).GetComponent<NewItem>();
                item.transform.parent = ItemsRoot.transform;
                item.transform.localPosition = new Vector3(75*i,0f,0f);
                item.transform.localScale = Vector3.one;
                item.m_alignment = AlignMentType.OnlyPic;
                _items.Add(item);
            }
        }

        for (int i = 0; i < _items.Count; i++)
        {
            // This is i < Count: each DropItems entry gives the item id in x and the count in y,
            // and slots past the end get Init(0, 0), e.g. with 2 drops slots 2 and 3 get zeros.
            if (_manager.DropItems.Count - 1 >= i)
            {
                _items[i].Init((int)_manager.DropItems[i].x, (int)_manager.DropItems[i].y, false);
            }
            else
            {
                _items[i].Init(0, 0, false);
            }
        }

        UpdateTiLiZhi();
    }

    public void UpdateTiLiZhi()
    {
        TiLiZhiLbl.text = ProxyUser.Instance.RecLogin.UserInfo.TiLi + "/" + Common.GetTiLiMaxValue();
    }

    /// <summary>
    /// 开始扫荡
    /// </summary>
    public void Invoke_BeginMopping()
    {

        // 体力值判断
        int totalNeedTiLi = 0;
        // With multiply on, the cost covers every remaining run, e.g. cost 6 × 5 runs = 30; with 0
        // runs left it falls back to one run's cost so the check still asks for 6.
        if (_manager.MoppingMultiply)
        {
            totalNeedTiLi = _manager.LevelData.CostTiLi * _manager.CanMoppingNum;
            if (_manager.CanMoppingNum == 0)
            {
                totalNeedTiLi = _manager.LevelData.CostTiLi;
            }
        }
        else
        {
            totalNeedTiLi = _manager.LevelData.CostTiLi;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.TiLi < totalNeedTiLi)
        {
            HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
            // Passes this method as the callback, so the buy tips can retry the start.
            hudBuyTips.SetData(VipRefreshType.TiLiRefresh, string.Empty, null, new Callback(Invoke_BeginMopping), null);
            return;
        }
        else if (_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel && _manager.CanMoppingNum <= 0)
        {
            // Elite levels with no runs left open the refresh tips keyed by the level id instead.
            HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
            hudBuyTips.SetData(VipRefreshType.EliteBattleRefresh, _manager.LevelData.Id.ToString(), null, new Callback(Invoke_BeginMopping), null);
            return;
        }

        // Open syncs the running panel's toggle and activates it before the start;
        // Invoke_StartMopping repeats the TiLi and elite checks itself.
        this.gameObject.SetActive(false);
        _manager.MoppingRunningPanel.Open();
        _manager.MoppingRunningPanel.Invoke_StartMopping();
    }

    public void Open()
    {
        
    }

    public void Invoke_ChangeToggleValue()
    {
        // The running panel reads this flag to decide when a batch stops.
        _manager.MoppingMultiply = MoppingMultiplyToggle.value;
    }

    public void Invoke_BuyTiLi()
    {
        HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
        // No callback here, so nothing starts after a purchase.
        hudBuyTips.SetData(VipRefreshType.TiLiRefresh, string.Empty, null, null,null);
    }
}
