/*
 * Combat power ranking screen. Init1 queues an attack/defence/health request, and
 * RequestSuccessCallback then forces a rank-list fetch whose success and failure both end in
 * UpdateRankData. UpdateRankData finds the reward band holding the player's rank and shows that
 * band's title. When the rank beats the best one stored in PlayerPrefs, it grants every award row
 * between the new band's award id and the last claimed one. Praise broadcasts update the list and
 * grant a fixed award, and the detail panel is shown and hidden with scale tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using DG.Tweening;

public class HudPaiHangBang : HudBase
{
    public PaiHangBangRank HudRankItemSpawn;
    public PaiHangDetailPanel PaiHangDetailPanel;
    public GameObject DetailRoot;
    public UILabel ChengHao;

    string _chengHao;
    ZhanLiRankAwardData _zhanLiData;
    Dictionary<int, int> _rankAwards;

    /// <summary>
    /// Award table row granted on each successful praise.
    /// </summary>
    int _praiseAwardId = 180;

    public override void Init1()
    {
        base.Init1();
        ReqWeb();
    }

    public override void Init()
    {
        base.Init();
        HudRankItemSpawn.Init(this);
        PaiHangDetailPanel.Init();
        DetailRoot.SetActive(false);
    }

    public void UpdateUI()
    {
        UpdateRankData();
    }
    public override void ReqWeb()
    {
        base.ReqWeb();
        ReqAttackDefenceHealth req = ProxyUser.Instance.ReqAttackDefenceHealth();
        AddReq(req);
        HttpRequest();
    }

    public override void End()
    {
        base.End();
    }

    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.COMBAT_POWER_RANK_SUCCESS.ToString(), UpdateRankData);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.COMBAT_PRAISE_SUCCESS.ToString(), OnPraiseSuccess);
    }

    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.COMBAT_POWER_RANK_SUCCESS.ToString(), UpdateRankData);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.COMBAT_PRAISE_SUCCESS.ToString(), OnPraiseSuccess);
    }

    /// <summary>
    /// Fetches the rank list with ForceReq set. The failure callback also calls UpdateRankData, so
    /// the title and list still refresh from whatever rank list is cached.
    /// </summary>
    public override void RequestSuccessCallback()
    {
        base.RequestSuccessCallback();
        ReqCombatPowerRankList req = new ReqCombatPowerRankList { ForceReq = true, ReqSuccessCallback = UpdateRankData, ReqFailedCallback = OnReqFailedCallback };
        req.HttpRequest();
    }

    /// <summary>
    /// Marks the praised entry in the list, then grants the non-zero item slots of the praise award
    /// row.
    /// </summary>
    public void OnPraiseSuccess(int praiseId)
    {
        HudRankItemSpawn.UpdateDianZanData(praiseId);

        AwardData awardData = DataManager.GetAwardInfo(_praiseAwardId);

        Dictionary<int, int> items = new Dictionary<int, int>();
        if (awardData.ItemNum1 != 0)
        {
            items.Add(awardData.ItemID1, awardData.ItemNum1);
        }
        if (awardData.ItemNum2 != 0)
        {
            items.Add(awardData.ItemID2, awardData.ItemNum2);
        }
        if (awardData.ItemNum3 != 0)
        {
            items.Add(awardData.ItemID3, awardData.ItemNum3);
        }

        ProxyUser.Instance.ReqAddItems(ref items);
    }

    void OnReqFailedCallback(int errorResult)
    {
        UpdateRankData();
    }

    void UpdateRankData()
    {
        // Nothing to show until a rank list has arrived.
        if (ProxyUser.Instance.RecCombatPowerRankList == null)
            return;
        // Picks the band containing urank. The loop never breaks, so a later match overwrites an
        // earlier one, and if none matches _zhanLiData keeps its previous value. Two-element
        // ranges are inclusive. A one-element range needs an exact match unless it is the table's
        // last row, which covers that rank and everything after it. For rows [1], [2,10], [11]:
        // rank 7 picks [2,10] and rank 40 picks [11].
        foreach (var item in DataManager.ZhanLiRankAwardData.Objects)
        {
            if (item.RankRange.Length == 2)
            {
                if (item.RankRange[0] <= ProxyUser.Instance.RecCombatPowerRankList.urank &&
                    item.RankRange[1] >= ProxyUser.Instance.RecCombatPowerRankList.urank)
                {
                    _zhanLiData = item;
                }
            }
            else if (item.RankRange.Length == 1)
            {
                if (item.RankRange[0] == ProxyUser.Instance.RecCombatPowerRankList.urank &&
                    item != DataManager.ZhanLiRankAwardData.Objects[DataManager.ZhanLiRankAwardData.Objects.Count - 1])
                {
                    _zhanLiData = item;
                }
                else if (item.RankRange[0] <= ProxyUser.Instance.RecCombatPowerRankList.urank &&
                    item == DataManager.ZhanLiRankAwardData.Objects[DataManager.ZhanLiRankAwardData.Objects.Count - 1])
                {
                    _zhanLiData = item;
                }
            }
        }

        // Rewards run only when the rank beats the stored best, which defaults to 99999999 so the
        // first rank seen always qualifies.
        if (ProxyUser.Instance.RecCombatPowerRankList.urank < PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZHAN_LI_HIGHEST_RANK.ToString(), 99999999))
        {
            if (_zhanLiData != null && _zhanLiData.AwardID != 0)
            {
                // The stored claimed award id defaults to 9999, and awards are granted only when
                // the new band's award id is lower.
                if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZHAN_LI_GET_AWARD_ID.ToString(), 9999) > _zhanLiData.AwardID)
                {
                    _rankAwards = new Dictionary<int, int>();
                    // Sums the items of every award row whose id is in [new AwardID, last claimed
                    // id), merging repeated item ids. For example, if the last claimed id is 105
                    // and the new one is 102, rows 102, 103 and 104 are granted.
                    foreach (var item in DataManager.AwardData.Objects)
                    {
                        if (item.ID >= _zhanLiData.AwardID && item.ID < PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZHAN_LI_GET_AWARD_ID.ToString(), 9999))
                        {
                            if (item.ItemNum1 != 0)
                            {
                                if (_rankAwards.ContainsKey(item.ItemID1))
                                {
                                    _rankAwards[item.ItemID1] += item.ItemNum1;
                                }
                                else
                                {
                                    _rankAwards.Add(item.ItemID1, item.ItemNum1);
                                }
                            }
                            if (item.ItemNum2 != 0)
                            {
                                if (_rankAwards.ContainsKey(item.ItemID2))
                                {
                                    _rankAwards[item.ItemID2] += item.ItemNum2;
                                }
                                else
                                {
                                    _rankAwards.Add(item.ItemID2, item.ItemNum2);
                                }
                            }

                            if (item.ItemNum3 != 0)
                            {
                                if (_rankAwards.ContainsKey(item.ItemID3))
                                {
                                    _rankAwards[item.ItemID3] += item.ItemNum3;
                                }
                                else
                                {
                                    _rankAwards.Add(item.ItemID3, item.ItemNum3);
                                }
                            }
                        }
                    }

                    ProxyUser.Instance.ReqAddItems(ref _rankAwards);
                    OnReward();

                    // Saved after granting so the same rows are not granted again on the next
                    // refresh.
                    PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ZHAN_LI_GET_AWARD_ID.ToString(), _zhanLiData.AwardID);
                }

                // The best rank is saved whenever it improves inside a band with an award, whether
                // or not new rows were granted.
                PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ZHAN_LI_HIGHEST_RANK.ToString(), ProxyUser.Instance.RecCombatPowerRankList.urank);
            }
        }

        // Shows the placeholder title when no band has matched.
        if (_zhanLiData == null)
        {
            ChengHao.text = "暂无称号";
        }
        else
        {
            _chengHao = _zhanLiData.OtherName;
            ChengHao.text = _chengHao;
        }
        HudRankItemSpawn.UpdateUI();
    }

    /// <summary>
    /// Turns the granted _rankAwards totals into item entries and shows them in the awards panel,
    /// reusing that panel if it is already open.
    /// </summary>
    public void OnReward()
    {
        List<NewItemStruct> items = new List<NewItemStruct>();
        foreach (var item in _rankAwards)
        {
            NewItemStruct itemStruct = new NewItemStruct(item.Key, item.Value);
            items.Add(itemStruct);
        }
        HudAwardsPanel hud = HudManager.Instance.GetHud(global::HudType.HudAwardsPanel) as HudAwardsPanel;
        if (hud == null)
        {
            hud = HudManager.Instance.OpenHud(global::HudType.HudAwardsPanel, false) as HudAwardsPanel;
        }
        if (hud != null)
        {
            hud.OpenMultiplyAwardsPanel(items, 2);
        }
    }

    public void CloseHud()
    {
        HudManager.Instance.CloseHud(HudType);
    }

    public void Invoke_OpenDetailPanel()
    {
        DetailRoot.SetActive(true);
        PaiHangDetailPanel.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// The root is hidden only in the tween's completion callback, so the panel stays visible while
    /// it shrinks.
    /// </summary>
    public void Invoke_CloseDetailPanel()
    {
        PaiHangDetailPanel.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBack).OnComplete(AnimEndCallBack);
    }

    void AnimEndCallBack()
    {
        DetailRoot.gameObject.SetActive(false);
    }
}
