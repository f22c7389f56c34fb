/*
 * Dialog driven by flag: Init sets it to 2 when Gold is above 100 and to 1 otherwise. UpdateUI
 * passes it as a string to SetChildActive for TextRoot and RightButtonTextRoot. The button
 * handlers only log for flags 1 to 3, and the right button closes the HUD for flag 4.
 */
using UnityEngine;
using Broadcast;

public class HudBuyShuangXiu : HudBase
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
    public GameObject BuyShuangXiuTextRoot;
    public UILabel CostGoldBuyTiLi;

    public override void Init()
    {
        base.Init();
        // 判断余额是否足够
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold > 100)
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
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }


    private void UpdateUI()
    {
        TransformExtension.SetChildActive(TextRoot, flag.ToString());
        TransformExtension.SetChildActive(RightButtonTextRoot, flag.ToString());

        if (flag == 5) { BuyShuangXiuTextRoot.SetActive(false); }
        else { BuyShuangXiuTextRoot.SetActive(true); }
    }

    //左边的按钮
    public void OnLeftButtonClick()
    {
        switch (flag)
        {
            case 1:
                Debug.Log("金砖不够买");
                break;
            case 2:
                Debug.Log("金砖够买");
                break;
            case 3:
                Debug.Log("白银VIP");
                break;
            case 4:
                Debug.Log("黄金VIP");
                break;
        }
    }

    //右边的按钮
    public void OnRightButtonClick()
    {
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
