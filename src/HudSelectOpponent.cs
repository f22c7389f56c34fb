/*
 * Opponent-selection screen that lists the adversaries in ProxyUser.RecJiFenShaiGetOpponent next
 * to the player's own cards, rank, points and team power. Init1 sends a get-opponent request, Init
 * draws whatever data is already stored, and each JIFENSHAI_GET_OPPONENT broadcast rebuilds the
 * list through OnGetOpponent. Rows are pooled SelectOpponentItem objects, returned before every
 * rebuild and on destroy. Invoke_Refresh either opens the buy hud for missing silver or shows the
 * waiting markers and sends a refresh request.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class HudSelectOpponent : HudBase
{
    public GameObject QueDingFlag;
    public GameObject WaitReqFlag;
    public GameObject BigWaitReqFlag;

    public Transform Grid;

    public Transform MeFigheterRoot;

    /// <summary>
    /// Rows currently borrowed from the pool; ReturnResource hands them back and swaps in a new
    /// empty list.
    /// </summary>
    private List<SelectOpponentItem> _items = new List<SelectOpponentItem>();

    //我的积分赛数据
    private UserIntegralData _data;

    public Transform DuanWeiItemRoot;

    private DuanWeiItem DuanWeiItem;

    public UILabel m_duabweiname;

    public UILabel m_rank;

    public UILabel m_point;

    public UILabel m_cppoint;

    public int m_width;

    public UILabel RefreshCost;

    #region 基础

    //初始化Init1
    public override void Init1()
    {
        base.Init1();
        ReqWeb();
    }

    //初始化
    public override void Init()
    {
        base.Init();
        OnGetOpponent();
    }

    //更新UI
    public void UpdateUI()
    {
        _data = ProxyUser.Instance.RecGetUserIntegralData.info;
        // Without integral data, the labels and flags keep their previous state.
        if (_data == null)
        {
            return;
        }

        UpdateRefreshCostDisplay();
        
        // The tier is looked up from the point total, and its icon is built under DuanWeiItemRoot,
        // with DuanWeiItem passed by ref so the call can replace it.
        ParagraphData para = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, _data.point);
        Common.CreateDuanWeiIcon(para, DuanWeiItemRoot, ref DuanWeiItem);
        m_duabweiname.text = para.AwardName;
        m_rank.text = _data.rank.ToString();
        m_point.text = _data.point.ToString();

        UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;
        UserIntegralData integralData = ProxyUser.Instance.RecGetUserIntegralData.info;
        // Team power combines the player's attack, defence and health with the three cards saved
        // in the integral data.
        int cpPoint = Common.CalculateTeamFightingCapacity(userInfo.Attack, userInfo.Defence, userInfo.Health,
            integralData.Card1, integralData.Card2, integralData.Card3);
        m_cppoint.text = cpPoint.ToString();

        // Hides both waiting markers and shows the confirm flag and the grid, undoing what
        // Invoke_Refresh set.
        WaitReqFlag.gameObject.SetActive(false);
        QueDingFlag.gameObject.SetActive(true);
        Grid.gameObject.SetActive(true);
        BigWaitReqFlag.gameObject.SetActive(false);
    }

    public void UpdateRefreshCostDisplay()
    {
        int num = ProxyUser.Instance.GetJiFenShaiRefreshCount();
        // Each refresh costs the base static cost times one more than the refreshes already used:
        // a base of 10 with 2 already used shows 30.
        RefreshCost.text =
            (Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST)*(num + 1)).ToString();
    }

    #endregion

    #region 监听

    //监听
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString(), OnGetOpponent);
    }

    //移除
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString(), OnGetOpponent);
    }

    #endregion

    #region 网络请求


    public override void ReqWeb()
    {
        base.ReqWeb();
        ReqJiFenShaiGetOpponent req = new ReqJiFenShaiGetOpponent();
        AddReq(req);
        HttpRequest();
    }

    #endregion

    #region Invoke

    //GetOponent
    private void OnGetOpponent()
    {
        // Old rows go back first, so the grid never mixes rows from an earlier list.
        ReturnResource();
        for (int i = 0; i < ProxyUser.Instance.RecJiFenShaiGetOpponent.Adversary.Count; i++)
        {
            GameObject obj = PoolManager.Instance.BorrowResource(ResourceType.Hud.ToString() + "/Items/SelectOpponentItem");
            SelectOpponentItem temp = obj.GetComponent<SelectOpponentItem>();
            temp.Init(this);
            _items.Add(temp);
            temp.transform.parent = Grid.transform;
            // Rows stack downward 82 units apart: row 0 at y 0, row 2 at y -164.
            temp.transform.localPosition = new Vector3(0, -82 * i, 0);
            temp.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        for (int i = 0; i < ProxyUser.Instance.RecJiFenShaiGetOpponent.Adversary.Count; i++)
        {
            _items[i].UpdateUI(ProxyUser.Instance.RecJiFenShaiGetOpponent.Adversary[i]);
        }
        // The player's own three cards under MeFigheterRoot are returned and rebuilt on every
        // update.
        Common.ReturnCardItems(MeFigheterRoot.gameObject);
        Common.BorrowCardItems(new List<CardInfo>() { ProxyUser.Instance.RecGetUserIntegralData.info.Card1, ProxyUser.Instance.RecGetUserIntegralData.info.Card2, ProxyUser.Instance.RecGetUserIntegralData.info.Card3 }
            , MeFigheterRoot, 87, 0.9f);
        WaitReqFlag.gameObject.SetActive(false);
        QueDingFlag.gameObject.SetActive(true);
        Grid.gameObject.SetActive(true);
        BigWaitReqFlag.gameObject.SetActive(false);
        UpdateRefreshCostDisplay();

        UpdateUI();
    }

    //回收资源
    public void ReturnResource()
    {
        if (_items == null)
        {
            return;
        }
        for (int i = 0; i < _items.Count; i++)
        {
            // Null or destroyed entries are skipped.
            if (_items[i] != null)
            {
                PoolManager.Instance.ReturnResource(
                    ResourceType.Hud.ToString() + "/Items/SelectOpponentItem",
                    _items[i].gameObject);
            }
        }
        _items = new List<SelectOpponentItem>();
    }

    private void OnDestroy()
    {
        ReturnResource();
    }


    //刷新
    public void Invoke_Refresh()
    {
        int refreshCount = ProxyUser.Instance.GetJiFenShaiRefreshCount();
        // Uses the same cost as the label; if silver is short by any amount, the buy hud opens
        // with the shortfall, for example a cost of 30 with 25 silver asks for 5.
        if (ProxyUser.Instance.RecLogin.UserInfo.Silver < (int)Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST) * (refreshCount + 1))
        {
            HudBuyGoldOrSilver hud = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            hud.SetData(2, (int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST) * (refreshCount + 1)) - ProxyUser.Instance.RecLogin.UserInfo.Silver,
                SystemType.JiFenShai);
            return;
        }
        // Waiting markers replace the grid here; OnGetOpponent turns them back.
        WaitReqFlag.gameObject.SetActive(true);
        QueDingFlag.gameObject.SetActive(false);
        Grid.gameObject.SetActive(false);
        BigWaitReqFlag.gameObject.SetActive(true);
        ReqJiFenShaiRefreshOpponent req = new ReqJiFenShaiRefreshOpponent();
        req.HttpRequest();
    }

    //关闭
    public override void Invoke_Close()
    {
        // Closing opens HudIntegralMatch instead of calling CloseHud.
        HudManager.Instance.OpenHud(HudType.HudIntegralMatch);
    }
    #endregion
}
