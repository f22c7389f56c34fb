/*
 * Runs a red-packet activity in which the player opens a server-supplied list of packets in order.
 * SetData reads the packet list, the gold total and the opened count saved in player prefs, then
 * UpdateUI shows the remaining packets, the gold and the next packet's cost. Invoke_Click spends
 * the next packet's Cost of item 1 for a random amount of item 1. OnOpenSuccess shows the gain,
 * increments and saves the count, and reloads. The gold-refresh broadcast also reloads, so
 * AddListener and ReleaseListener must be called in pairs.
 */
using Broadcast;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 招财猫面板
/// </summary>
public class ZhaoCaiMaoPanel : HuoDongSecondPanel
{
    public UILabel RemindCountLbl;

    public UILabel OwnGoldLbl;

    public UILabel CostGoldLbl;

    public RewardsShowPanel RewardsShowPanel;

    private List<RedPacket> _redPackets;

    /// <summary>
    /// 已经拥有的金砖
    /// </summary>
    private int _ownGold;

    /// <summary>
    /// 已经拥有的红包数
    /// </summary>
    private int _hasCount;

    /// <summary>
    /// 获得物品
    /// </summary>
    private Dictionary<int, int> _gainItem;

    public override void Init(HudHuoDong manager)
    {
        base.Init(manager);

        _huoDongType = HuoDongType.ZhaoCaiMao;

        RewardsShowPanel.ClosePanel();

        SetData();
    }

    public override void AddListener()
    {
        base.AddListener();

        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetData);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetData);
    }

    public override void SetData()
    {
        base.SetData();

        // With no packets, the panel keeps whatever it showed before.
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.RedPacket.Count <= 0)
        {
            return;
        }

        _redPackets = ProxyUser.Instance.RecServerControl.RedPacket;
        _ownGold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        _hasCount = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZCMCount.ToString());

        UpdateUI();
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    private void UpdateUI()
    {
        if (_redPackets == null)
        {
            return;
        }

        // The remaining count is clamped at zero: 5 packets with 7 opened shows 0. Because packets
        // are opened in order, index _hasCount is the next one.
        RemindCountLbl.text = (_redPackets.Count - _hasCount < 0 ? 0 : (_redPackets.Count - _hasCount)).ToString();
        OwnGoldLbl.text = ProxyUser.Instance.RecLogin.UserInfo.Gold.ToString();
        if (_redPackets.Count <= _hasCount)
        {
            CostGoldLbl.text = "0";
        }
        else
        {
            CostGoldLbl.text = _redPackets[_hasCount].Cost.ToString();
        }
    }

    /// <summary>
    /// 打开按钮点击
    /// </summary>
    public void Invoke_Click()
    {
        if (_redPackets == null)
        {
            return;
        }

        //没次数了
        if (_redPackets.Count <= _hasCount)
        {
            HudTips.Instance.PlayTip("您已开完红包啦~");
            return;
        }

        //没有欠夠金額
        if (_ownGold < _redPackets[_hasCount].Cost)
        {
            // The dialog states the shortfall: a cost of 200 with 150 owned asks for 50 more.
            // Confirming opens the shop on its recharge page.
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, string.Format("还需{0}金砖,是否前往购买?", _redPackets[_hasCount].Cost - _ownGold), new Callback(() =>
            {
                // 前往购买
                HudShop hudShop = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
                if (hudShop != null)
                {
                    hudShop.SetData(HudShopType.ChongZhi);
                    if (hudShop.HudLevelType == HudLevelType.Nest)
                    {
                        HudMain.Instance.NestCommonPanel.formerHud = HudType.HudHuoDong;
                    }
                }
            }), null, "前往", "取消", -5f);

            return;
        }

        //随机倍率
        int goldCost = _redPackets[_hasCount].Cost;
        // The floor of 1 affects only the reward calculation; the amount consumed is still the
        // packet's own Cost.
        if (goldCost <= 0)
        {
            goldCost = 1;
        }
        float val = UnityEngine.Random.Range(_redPackets[_hasCount].MinProperty, _redPackets[_hasCount].MaxProperty);
        // The reward is the cost times a random factor between MinProperty and MaxProperty,
        // truncated: a cost of 100 and a factor of 1.555 give 155.
        int num = (int)(val * goldCost);

        //兑换金砖及物品
        Dictionary<int, int> consumeItem = new Dictionary<int, int>();
        // Kept in a field so OnOpenSuccess can read the amount once the exchange succeeds.
        _gainItem = new Dictionary<int, int>();
        consumeItem.Add(1, _redPackets[_hasCount].Cost);
        _gainItem.Add(1, num);
        ProxyUser.Instance.ReqExchangeItem(consumeItem, _gainItem, 1, false, OnOpenSuccess);
    }

    /// <summary>
    /// 打开成功
    /// </summary>
    private void OnOpenSuccess()
    {
        RewardsShowPanel.OpenPanel(1, _gainItem[1]);

        // The count advances only after a successful exchange and is saved at once; SetData reads
        // it back, so it persists when the panel is reopened.
        _hasCount++;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ZCMCount.ToString(), _hasCount);

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.ZhaoCaiMao, _hasCount.ToString(), string.Empty, string.Empty);

        SetData();
    }
}
