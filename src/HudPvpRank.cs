/*
 * Rank list HUD for PVP. On open it asks the server for rank data if the last request was more
 * than a minute ago, and shows a waiting flag until the request succeeds. When the BATTLE_PVP_RANK
 * broadcast arrives, the PVPRank spawner is set up and refreshed from ProxyUser's RecRank.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Broadcast;

public class HudPvpRank : HudBase
{
    public PVPRank HudRankItemSpawn;
    public GameObject WaitingNetworkFlag;//一般情况下请求数据都在战斗内，理论上1帧就能请求到数据, 所以优化表现

    /// <summary>
    /// Starts far in the past so the first open always sends a request.
    /// </summary>
    private DateTime _lastReqTime = new DateTime(1900, 1, 1);

    public override void Init1()
    {
        base.Init1();
        TimeSpan ts = ServerTime.Instance.GetTime().Subtract(_lastReqTime);
        // Opening again within a minute sends nothing and keeps the data already loaded.
        if (ts.TotalMinutes > 1)
        {
            new ReqRank() { ForceReq = true, ReqSuccessCallback = ReqSuccessCallback }.HttpRequest();
            WaitingNetworkFlag.SetActive(true);
            _lastReqTime = ServerTime.Instance.GetTime();
            Debug.LogError("请求排行榜数据");
        }
      
    }

    public override void Init()
    {
        base.Init();
       
    }

    public void ReqSuccessCallback()
    {
        WaitingNetworkFlag.SetActive(false);
    }

    public override void End()
    {
        base.End();
    }

    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_PVP_RANK.ToString(), UpdateRankData);
    }

    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_PVP_RANK.ToString(), UpdateRankData);
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    private void UpdateRankData()
    {
        // Rank data not yet received means nothing is built.
        if (ProxyUser.Instance.RecRank == null)
        {
            return;
        }
        Debug.Log("收到排行榜数据" + ProxyUser.Instance.RecRank.ranklist.Count);
        HudRankItemSpawn.Init(this);
        HudRankItemSpawn.UpdateUI();
    }

    public void CloseHud()
    {
        HudManager.Instance.CloseHud(HudType, false, null);
    }

}
