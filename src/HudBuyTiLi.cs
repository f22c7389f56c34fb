/*
 * Dialog requesting 50 TiLi. Init shows the BUY_50_TILI_COST_GOLD static value and sets flag to 2
 * when Gold exceeds it or 1 otherwise, and UpdateUI passes flag to SetChildActive for both text
 * roots. The left button sends ReqAddTiLi(50) for every handled flag, adding the gold cost only
 * for flag 2. Any ADD_TILI_SUCCESS broadcast closes the HUD.
 */
using UnityEngine;
using Broadcast;

public class HudBuyTiLi : HudBase
{
    /// <summary>
    /// 1.余额不足
    /// 2.余额足够
    /// 3.白银VIP状态
    /// 4.黄金VIP绝壁购买
    /// </summary>
    private int flag = 0;
    public UILabel TimeLeft = null;
    public Transform RightButtonTextRoot;
	public Transform TextRoot;
    public UILabel CostGoldBuyTiLi;

    public override void Init()
    {
        base.Init();
        // 判断余额是否足够
        int cost = (int)Common.GetStaticData(StaticDataEnum.BUY_50_TILI_COST_GOLD);
        CostGoldBuyTiLi.text = cost.ToString();
        // The comparison is strict: e.g. with a cost of 50, holding exactly 50 Gold gives flag 1.
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold > cost)
        {
            flag = 2;
        }
        else
        {
            flag = 1;
        }
		UpdateUI();
    }

    public override void AddListener()
    {
        base.AddListener();
        // Invoke_Close is bound directly, so each ADD_TILI_SUCCESS broadcast received while
        // listening closes this HUD.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ADD_TILI_SUCCESS.ToString(), Invoke_Close);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ADD_TILI_SUCCESS.ToString(), Invoke_Close);
    }
	

    private void UpdateUI()
    {
        TransformExtension.SetChildActive(TextRoot, flag.ToString());
        TransformExtension.SetChildActive(RightButtonTextRoot, flag.ToString());
    }

    //左边的按钮
    public void OnLeftButtonClick()
    {
        switch (flag)
        {
            case 1:
                Debug.Log("金砖不够买");
                ProxyUser.Instance.ReqAddTiLi(50);
                break;
            case 2:
                ProxyUser.Instance.ReqAddTiLi(50,false, (int)Common.GetStaticData(StaticDataEnum.BUY_50_TILI_COST_GOLD));
                Debug.Log("金砖够买");
                break;
            case 3:
                Debug.Log("白银VIP");
                ProxyUser.Instance.ReqAddTiLi(50);
                break;
            case 4:
                Debug.Log("黄金VIP");
                ProxyUser.Instance.ReqAddTiLi(50);
                break;
			
        }
    }

    //右边的按钮
    public void OnRightButtonClick()
    {
        // Flag 4 closes the HUD; the other flags only log.
        switch (flag)
        {
            case 1:
                Debug.Log("购买白银VIP");
                break;
            case 2:
                Debug.Log("购买白银VIP");
                break;
            case 3:
                Debug.Log("购买黄金VIP");
                break;
            case 4:
                Invoke_Close();
                break;
        }
    }
}
