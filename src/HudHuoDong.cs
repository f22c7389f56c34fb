/*
 * Hosts the activity window: a column of tabs, one per HuoDongType, and the second-level panels
 * they open. Init1 initialises every panel and tab, works out which activity types are banned from
 * the current data, stacks the remaining tabs and opens the picture-show tab. Clicking a tab
 * highlights it, opens the panel with the matching type and closes all others. Listener calls fan
 * out to every second panel, and closing the window calls Return on each panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudHuoDong : HudBase 
{ 
    public List<HuoDongTab> HuoDongTabs;

    public List<HuoDongSecondPanel> HuoDongSecondPanels;
    
    /// <summary>
    /// Rebuilt from scratch by HandleBanHuoDongTyps on every Init1.
    /// </summary>
    private List<HuoDongType> BanHuoDongTypes;

    /// <summary>
    /// Holds only the tabs that are not banned, in HuoDongTabs order. OpenPanel and OnClickTab
    /// search only this list.
    /// </summary>
    private List<HuoDongTab> _huoDongOpenTabs = new List<HuoDongTab>();

    public bool Enable = true;

    public override void Init1()
    {
        base.Init1();
        for (int i = 0; i < HuoDongSecondPanels.Count; i++)
        {
            HuoDongSecondPanels[i].Init(this);
        }
        for (int i = 0; i < HuoDongTabs.Count; i++)
        {
            HuoDongTabs[i].Init(this);
        }
        HandleBanHuoDongTyps();
        SetHuoDongTabsDisplay();
        // If the picture-show type is banned, no open tab matches and nothing opens.
        OpenPanel(HuoDongType.HuoDongShowPic);
    }

    public void SetEnable(bool enable)
    {
        this.Enable = enable;
    }

    public void OpenPanel(HuoDongType huoDongType)
    {
        // Only the first open tab with this type is opened.
        for (int i = 0; i < _huoDongOpenTabs.Count; i++)
        {
            if (_huoDongOpenTabs[i].HuoDongType == huoDongType)
            {
               _huoDongOpenTabs[i].Invoke_Open();
               break;
            }
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        for (int i = 0; i < HuoDongSecondPanels.Count; i++)
        {
            HuoDongSecondPanels[i].AddListener();
        }
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), OnServerTime);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        for (int i = 0; i < HuoDongSecondPanels.Count; i++)
        {
            HuoDongSecondPanels[i].ReleaseListener();
        }
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), OnServerTime);
    }

    private void HandleBanHuoDongTyps()
    {
        BanHuoDongTypes = new List<HuoDongType>();
        // The single-activity slots 0, 1 and 2 are each banned when Common.GetHuoDongs returns no
        // entries for that index.
        if (Common.GetHuoDongs(true, 0).Count <= 0)
        {
            BanHuoDongTypes.Add(HuoDongType.SingleHuoDong1);
        }
        if (Common.GetHuoDongs(true, 1).Count <= 0)
        {
            BanHuoDongTypes.Add(HuoDongType.SingleHuoDong2);
        }
        if (Common.GetHuoDongs(true, 2).Count <= 0)
        {
            BanHuoDongTypes.Add(HuoDongType.SingleHuoDong3);
        }
        if (!Common.ShowXingShouTaskFlag())
        {
            BanHuoDongTypes.Add(HuoDongType.XinShou);
        }
        if (!Common.ShowChongZhiTaskFlag())
        {
            BanHuoDongTypes.Add(HuoDongType.ChongZhi);
        }
        // ZhaoCaiMao is shown only when server control data exists, it has been requested, and
        // IsOpenHongBao is true. In every other case it is banned.
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl)
        {
            if (!Common.IsOpenHongBao())
            {
                BanHuoDongTypes.Add(HuoDongType.ZhaoCaiMao);
            }
        }
        else 
        {
            BanHuoDongTypes.Add(HuoDongType.ZhaoCaiMao);
        }
        // RiChang needs the server time to be synced when Init1 runs.
        if (!ServerTime.Instance.syncTimeFlag)
        {
            BanHuoDongTypes.Add(HuoDongType.RiChang);
        }
    }

    private void SetHuoDongTabsDisplay()
    {
        // j counts only visible tabs, so hidden tabs leave no gap. With tab 1 of three banned, tab
        // 0 sits at y=0 and tab 2 at y=-53.
        int j = 0;
        _huoDongOpenTabs.Clear();
        for (int i = 0; i < HuoDongTabs.Count; i++)
        {
            if (!BanHuoDongTypes.Contains(HuoDongTabs[i].HuoDongType))
            {
                _huoDongOpenTabs.Add(HuoDongTabs[i]);
                HuoDongTabs[i].gameObject.SetActive(true);
                HuoDongTabs[i].transform.localPosition = new Vector3(0, (-53) * j, 0);
                j++;
            }
            else
            {
                HuoDongTabs[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnServerTime()
    {
    }

    public void OnClickTab(HuoDongTab huoDongTab)
    {
        for (int i = 0; i < _huoDongOpenTabs.Count; i++)
        {
            // Tabs are matched by reference, and every other open tab is set to unshown.
            if (huoDongTab == _huoDongOpenTabs[i])
            {
                _huoDongOpenTabs[i].SetShow(true);
            }
            else
            {
                _huoDongOpenTabs[i].SetShow(false);
            }
        }

        // Every second panel is checked, including panels of banned types, and any panel whose
        // type does not match is closed.
        for (int i = 0; i < HuoDongSecondPanels.Count; i++)
        {
            if (HuoDongSecondPanels[i].HuoDongType == huoDongTab.HuoDongType)
            {
                HuoDongSecondPanels[i].OpenPanel();
            }
            else
            {
                HuoDongSecondPanels[i].ClosePanel();
            }
        }
    }

    public void SetTabTitle(HuoDongType huoDongType, string name)
    {
        // Searches all tabs, hidden ones included, and renames every tab with a matching type.
        for (int i = 0; i < HuoDongTabs.Count; i++)
        {
            if (HuoDongTabs[i].HuoDongType == huoDongType)
            {
                HuoDongTabs[i].ChangeTabTitle(name);
            }
        }
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
        // Runs after the base close, so each panel gets its Return hook.
        for (int i = 0; i < HuoDongSecondPanels.Count; i++)
        {
            HuoDongSecondPanels[i].Return();
        }
    }
}
