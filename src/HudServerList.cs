/*
 * Scrollable list with one pooled PanelServerState row per server in
 * ProxyPath.Instance.RecGetSeverList, rebuilt on Init and on each SEVERLIST_UPDATE broadcast;
 * CloseHud returns the rows to the pool before closing through HudManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
public class HudServerList : HudBase
{
    public UIGrid grid;

    public UIScrollView scrollview;

    public List<PanelServerState> SeverLists;
    public override void Init()
	{
		base.Init();
        // The list is kept if it already holds rows, so UpdateUI can send them back to the pool.
        if (SeverLists == null) SeverLists = new List<PanelServerState>();
        UpdateUI();
	}

	public override void End()
	{
		base.End();
	}

	public override void AddListener()
	{
		base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), UpdateUI);
	}

	public override void ReleaseListener()
	{
		base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), UpdateUI);
	}

    private void UpdateUI()
    {
        // If no list has been received yet, the existing rows stay as they are.
        if(ProxyPath.Instance.RecGetSeverList == null)return;
        // Each update broadcast sends the old rows back to the pool, then adds one row per server.
        for (int i = 0; i < SeverLists.Count; i++)
        {
            SeverLists[i].ReturnSelftoPool();
        }
        SeverLists.Clear();
        for (int i = 0; i < ProxyPath.Instance.RecGetSeverList.serverlist.Count;i++)
        {
            GameObject go =
                PoolManager.Instance.BorrowResource(ResourceType.Hud.ToString() + "/" + HudType + "/PanelServerState");
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            PanelServerState panel = go.GetComponent<PanelServerState>();
            panel.Init(ProxyPath.Instance.RecGetSeverList.serverlist[i],this);
            SeverLists.Add(panel);
            UIDragScrollView dragScrollView = go.GetComponent<UIDragScrollView>();
            // Linking each row to the scroll view lets a drag that starts on a row scroll the
            // list.
            dragScrollView.scrollView = scrollview;
        }
        // Lays out the new rows in grid order once all of them are parented.
        grid.Reposition();
    }

    public void CloseHud()
    {
        // Rows are released here as well, since End does not touch them.
        for (int i = 0; i < SeverLists.Count; i++)
        {
            SeverLists[i].ReturnSelftoPool();
        }
        SeverLists.Clear();
        HudManager.Instance.CloseHud(HudType);
    }

}
