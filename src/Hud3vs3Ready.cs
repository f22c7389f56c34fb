/*
 * Drives the 3v3 PVP ready screen: it requests PVP info and weapon fashion data, builds the
 * three-card team view and shows a tier-change popup when the stored PVP point falls in a
 * different tier than the current one. Init1 registers the shared awards listener once and sends
 * the web requests, while Init wires the child panels, shows the team and schedules the tier
 * check. Broadcast messages from the member-change and dueling-competition screens move the panels
 * between the full view and the selection view. PlayerPrefs holds the last seen point and season
 * id between visits.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using System;
using DG.Tweening;

public class Hud3vs3Ready : HudBase
{
    #region 组队等级面板
    private GameObject AdjustBattle;
    /// <summary>
    /// Init returns early when the bottom panel is unassigned, so the other panels are only set up
    /// alongside it.
    /// </summary>
    public BattleReadyBottomPanel BattleReadyBottomPanel;
    public BattleReadyLeftPanel BattleReadyLeftPanel;
    /// <summary>
    /// May stay null in the scene; UpdatePLayerData then instantiates it from a prefab under
    /// DoTweenPanel1, so code that uses it checks for null first.
    /// </summary>
    public BattleReadyCharPanel BattleReadyCharPanel;
    public BattleReadyInfoPanel BattleReadyInfoPanel;
    public HudDuelingCompetition HudDuelingCompetition;
    public GameObject Battle3vs3Root;
    public GameObject DoTweenPanel1;
    #endregion

    #region 领取奖励通用界面
    /// <summary>
    /// Guards the awards listener so repeated Init1 calls register it only once; ReleaseListener
    /// clears it so the next Init1 registers it again.
    /// </summary>
    private bool _addListenerHandleAwards = false;
    #endregion
    public override void Init1()
    {
        base.Init1();
        if (!_addListenerHandleAwards)
        {
           BroadcastMsg.Instance.AddListener<List<NewItemStruct>, AwardTipStruct>(MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
            _addListenerHandleAwards = true;
        }
        ReqWeb();
    }
    public override void Init()
    {
        base.Init();
        // Without the bottom panel nothing below runs, including the tier check.
        if (BattleReadyBottomPanel == null)
        {
            return;
        }
        BattleReadyBottomPanel.Init(this);
        BattleReadyLeftPanel.Init(this);
        BattleReadyInfoPanel.Init(this);
        HudDuelingCompetition.Init();
        // Starts hidden; Invoke_Close uses its active state to decide whether closing means
        // sliding this panel away.
        HudDuelingCompetition.gameObject.SetActive(false);
        Battle3vs3Root.SetActive(true);
        InitUI(); 
        UpdateUI();
        // Cancelling first keeps only one pending tier check when Init runs again within 0.4
        // seconds.
        CancelInvoke("HandleHudChangeDuanWei");
        Invoke("HandleHudChangeDuanWei",0.4f);
    }
    //改变段位
    void HandleHudChangeDuanWei()
    {
        // Without PVP info neither the popup nor the stored point and season are touched.
        if (ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }
        // True only when the server season id is nonzero and differs from the stored one; for
        // example, stored 3 and server 4 gives true, while server 0 never does.
        bool isUpSeason = false;
        //是赛季升级
        if ((ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid != 0) && (ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid != PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PVP_LAST_SEASON_ID.ToString())))
        {
            isUpSeason = true;
        }

        // A result of -1 means no point has been stored yet, so the first visit shows no popup and
        // only records the current point below.
        int lastPVPPoint = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PVP_POINT.ToString(), -1);
        if(lastPVPPoint != -1)
        {
            ParagraphData newParagraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP,ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
            ParagraphData oldParagraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, lastPVPPoint);

            // Tiers are compared by id rather than points, so a point change that stays inside one
            // tier opens nothing.
            if (newParagraphData.Id != oldParagraphData.Id)
            {
                HudDuanWeiChange hud = (HudManager.Instance.OpenHud(HudType.HudDuanWeiChange) as HudDuanWeiChange);
                if(hud != null)
                {

                    hud.ChangeDuanWei(oldParagraphData,newParagraphData, isUpSeason);
                }
            }
        }

        // Stored after the comparison so the next check measures against this visit's point.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.PVP_POINT.ToString(), ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
        // A season id of 0 is not stored, so the last nonzero season id stays for the next
        // comparison.
        if (ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid != 0)
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.PVP_LAST_SEASON_ID.ToString(), ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid);
        }
    }
    /// <summary>
    /// Queues a forced PVP info request and, when one is returned, a weapon fashion request, then
    /// sends them together through HttpRequest.
    /// </summary>
    public override void ReqWeb()
    {
        base.ReqWeb();

        ReqPVPInfo reqPvpInfo = new ReqPVPInfo();
        reqPvpInfo.DeviceId = Common.GetReallyDeviceId();
        reqPvpInfo.ForceReq = true;
        AddReq(reqPvpInfo);

        ReqWebBase reqEquip = ProxyUser.Instance.ReqEquipChangeFashion(false,ItemType.Weapon);
        if(reqEquip != null)
        {
            AddReq(reqEquip);
        }
       
        HttpRequest();
    }

    /// <summary>
    /// Each listener registered here has a matching release in ReleaseListener; the awards listener
    /// is handled separately through its flag.
    /// </summary>
    public override void AddListener()
    {
       BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdatePLayerData);
       BroadcastMsg.Instance.AddListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);
       BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
       BroadcastMsg.Instance.AddListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
       BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
       BroadcastMsg.Instance.AddListener(MSG_HUD.ON_CLOSE_HUD_DUELING_COMOETITION.ToString(), OnCloseDuelingCompetition);
       BattleReadyLeftPanel.AddListener();
       HudDuelingCompetition.AddListener();
    }

    public override void ReleaseListener()
    {
       BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdatePLayerData);
       BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);
       BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
       BroadcastMsg.Instance.ReleaseListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
       BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
       // Released only if Init1 registered it, keeping the flag and the registration in step.
       if (_addListenerHandleAwards)
        {
           BroadcastMsg.Instance.ReleaseListener<List<NewItemStruct>, AwardTipStruct>(MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
            _addListenerHandleAwards = false;
        }
       BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ON_CLOSE_HUD_DUELING_COMOETITION.ToString(), OnCloseDuelingCompetition);
       BattleReadyLeftPanel.ReleaseListener();
       HudDuelingCompetition.ReleaseListener();
    }
  
    public void UpdateUI()
    {
        UpdatePLayerData();
    }

    public void InitUI()
    {
        BattleReadyBottomPanel.gameObject.SetActive(true);
        BattleReadyLeftPanel.gameObject.SetActive(true);
        // The character panel may not exist yet; UpdatePLayerData creates it.
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.gameObject.SetActive(true);
        }
        BattleReadyInfoPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closing is handled in priority order: an open member-change screen is validated and closed
    /// first, then an active dueling panel is slid away, and only then is this screen itself
    /// closed.
    /// </summary>
    public override void Invoke_Close()
    {
        HudChangeMember hudChangeMember = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if(hudChangeMember != null)
        {
            if(hudChangeMember.SelectCardInfos.Count  == 0)
            {
                HudTips.Instance.PlayTip("请选择出战侠客！", 1);
                return;
            }
            else if(hudChangeMember.CanSelectIndexs.Count != 0)
            {
                // Closing is blocked while selectable slots remain open, so the tip asks for
                // three.
                HudTips.Instance.PlayTip("请选中侠客数量3位",1);
                return;
            }
            HudManager.Instance.CloseHud(hudChangeMember.HudType);
            return;
        }

        if(HudDuelingCompetition.gameObject.activeSelf)
        {
            // The broadcast reaches OnCloseDuelingCompetition, which slides the panel out and
            // hides it when the tween completes.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_CLOSE_HUD_DUELING_COMOETITION.ToString());
            return;
        }
        HudBase hud = HudManager.Instance.CloseHud(this.HudType, this.Invoke_CloseForce, this.InvokeCloseCallback);
        // Cards are returned to the pool and the info panel ended only when the manager actually
        // closed this screen.
        if (hud != null)
        {
            if (BattleReadyCharPanel != null)
            {
                BattleReadyCharPanel.ReturnCardsToPool();
            }
            BattleReadyInfoPanel.End();
        }
    }
    /// <summary>
    /// Rebuilds the team view from the three PVP cards, assigning each card's current weapon and
    /// skin fashion before the panel is initialised.
    /// </summary>
    private void UpdatePLayerData()
    {
        if (ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }

        if (BattleReadyCharPanel == null)
        {
            // The instantiated panel is parented under DoTweenPanel1 and its local position and
            // scale are reset so it sits at the parent's origin.
            GameObject go = GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/Other/BattleReadyCharPanel") as GameObject;
            BattleReadyCharPanel = GameObject.Instantiate(go as GameObject).GetComponent<BattleReadyCharPanel>();
            BattleReadyCharPanel.transform.parent = DoTweenPanel1.transform;
            BattleReadyCharPanel.transform.localPosition = Vector3.zero;
            BattleReadyCharPanel.transform.localScale = Vector3.one;
        }
        //创建侠客
        List<CardInfo> team = new List<CardInfo>();
        team.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1);
        team.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2);
        team.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3);

        // The index order 0, 1, 2 matches card1, card2 and card3, and each card gets both a weapon
        // and a skin id.
        team[0].WeaponId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId, ItemType.Weapon);
        team[1].WeaponId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId, ItemType.Weapon);
        team[2].WeaponId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId, ItemType.Weapon);
        team[0].SkinId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId, ItemType.Skin);
        team[1].SkinId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId, ItemType.Skin);
        team[2].SkinId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId, ItemType.Skin);
        BattleReadyCharPanel.Init(team,false);
        BattleReadyCharPanel.SetAnimData(new Vector3(-120, 0, 0), new Vector3(0.8f, 0.8f, 0.8f), new Vector3(40, 36.2f, 0), new Vector3(0.9f, 0.9f, 0.9f));
        BattleReadyCharPanel.UpdateUI();
        BattleReadyInfoPanel.UpdateUI();
        BattleReadyLeftPanel.UpdateUI();
        // Runs after the panel's UpdateUI so the level sprite on every card ends up hidden.
        foreach (HeroCard hero in BattleReadyCharPanel.CardsRoot)
        {
            hero.CardLevelSprite.gameObject.SetActive(false);
        }

    }

    #region 切换侠客角色界面

    private void OnCloseHudChangeMember()
    {
        CharTrans(true);
    }

    /// <summary>
    /// Restores the full view before closing the member-change screen.
    /// </summary>
    private void OnChangeMemberSuccess()
    {
        CharTrans(true);
        HudManager.Instance.CloseHud(HudType.HudChangeMember);
    }
    
    /// <summary>
    /// Forwards the current selection only when the character panel has been created.
    /// </summary>
    private void OnSetChangeMember(Dictionary<int, CardInfo> selectCardInfos)
    {
        if(BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.SetData(selectCardInfos);
        }
    }
  

    /// <summary>
    /// True shows the left, info and bottom panels and plays the hero root forward; false hides
    /// them for the selection view. The character panel must already exist.
    /// </summary>
    public void CharTrans(bool bigger = true)
    {
        if (bigger)
        {
            BattleReadyLeftPanel.gameObject.SetActive(true);
            BattleReadyInfoPanel.gameObject.SetActive(true);
            BattleReadyBottomPanel.gameObject.SetActive(true);
            BattleReadyCharPanel.PlayHeroesRoot(true);
        }
        else
        {
            BattleReadyLeftPanel.gameObject.SetActive(false);
            BattleReadyInfoPanel.gameObject.SetActive(false);
            BattleReadyBottomPanel.gameObject.SetActive(false);
            BattleReadyCharPanel.PlayHeroesRoot(false);
        }
    }
    #endregion
    /// <summary>
    /// 确定出战三民
    /// </summary>
    /// <param name="cardInfos"></param>
    public void OnReqChangeMember(List<CardInfo> cardInfos)
    {
        // Reads three entries, so a list with fewer than three throws ArgumentOutOfRangeException.
        ProxyUser.Instance.ReqPvpChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
    }

    #region 处理通用奖励界面

    /// <summary>
    /// Reuses an open awards panel when there is one and opens a new one otherwise, then hands it
    /// the item list.
    /// </summary>
    public void OnHandleAwards(List<NewItemStruct> datas, AwardTipStruct tipShow)
    {
        HudAwardsPanel hudTips = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        if (null == hudTips)
            hudTips = HudManager.Instance.OpenHud(HudType.HudAwardsPanel, false) as HudAwardsPanel;
        if (null != hudTips)
            hudTips.OpenMultiplyAwardsPanel(datas);
    }
    #endregion

    public void OnCloseDuelingCompetition()
    {
        // The 3v3 root slides back to x 0 after a 0.1 second delay while the competition panel
        // slides to x 900, and the completion callback then deactivates it.
        Battle3vs3Root.transform.DOLocalMoveX(0, 0.3f).SetDelay(0.1f);
        HudDuelingCompetition.OpenSeasonAwardPanel();
        HudDuelingCompetition.transform.DOLocalMoveX(900, 0.3f).OnComplete(CloseDuelingCompetitionCallBack);
    }

    private void CloseDuelingCompetitionCallBack()
    {
        HudDuelingCompetition.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes a member-change screen left open so it does not outlive this one.
    /// </summary>
    public override void End()
    {
        base.End();
        HudChangeMember hudChangeMember = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (hudChangeMember != null)
        {
            HudManager.Instance.CloseHud(hudChangeMember.HudType);
        }
    }
}

/// <summary>
/// Groups the award tip display references so they can be assigned together in the inspector.
/// </summary>
[System.Serializable]
public class AwardPanelParamas
{
    public GameObject AwardTips;
    public UI2DSprite AwardIcon;
    public UI2DSprite AwardNameIcon;
    public UILabel AwardTitleLabel;
    public UILabel AwardLevelLabel;
    public UILabel AwardTipLabel;
}

/// <summary>
/// Groups an award item panel's references, including the grid that lays out its entries.
/// </summary>
[System.Serializable]
public class AwardItemPanel
{
    public GameObject ItemPanel;
    public UI2DSprite AwardIcon;
    public UI2DSprite AwardNameIcon;
    public UIGrid Grid;
}
