/*
 * Share and invite-code screen with two views that use one reward grid. Invoke_Invite shows
 * InviteActiveObjs and award 190; Invoke_Share sends a mark-as-skilled-player request and shows
 * ShareActiveObjs and award 191. Init opens the invite view. The InviteAwards player pref decides
 * whether the code input or the tip is visible, and OnGetAwardsSuccess switches to the tip after a
 * successful claim.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudShare : HudBase
{

    public UILabel MyAccountID;

    public UIInput InviteInput;

    public UIGrid ItemRoot;

    public List<NewItem> Items;

    public GameObject InputRoot;

    public GameObject TipRoot;

    //需要分享时启用的物体
    public List<GameObject> ShareActiveObjs;

    //需要填邀请码时启用的物体
    public List<GameObject> InviteActiveObjs;

    #region 初始化

    public override void Init()
    {
        base.Init();
        UpdateUI();
        Invoke_Invite();
    }

    public void UpdateUI()
    {
        // The pref reads 0 when it is missing, so a fresh install shows the code input.
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.InviteAwards.ToString(), 0) == 0)
        {
            InputRoot.SetActive(true);
            TipRoot.SetActive(false);
        }
        else
        {
            InputRoot.SetActive(false);
            TipRoot.SetActive(true);
        }

        MyAccountID.text = ProxyUser.Instance.UserId.ToString();
    }

    public void UpdateItemInfo(int awardId)
    {
        AwardData data = DataManager.GetAwardInfo(awardId);
        // Each of the three slots is shown only when its item count is nonzero, so Items needs at
        // least three entries.
        if (data.ItemNum1 != 0)
        {
            Items[0].gameObject.SetActive(true);
            Items[0].m_alignment = AlignMentType.None;
            Items[0].Init(data.ItemID1, data.ItemNum1);
            Items[0].transform.parent = ItemRoot.transform;
            Items[0].transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            // Hidden slots are shown again when a later award fills them.
            Items[0].gameObject.SetActive(false);
        }
        if (data.ItemNum2 != 0)
        {
            Items[1].gameObject.SetActive(true);
            Items[1].m_alignment = AlignMentType.None;
            Items[1].Init(data.ItemID2, data.ItemNum2);
            Items[1].transform.parent = ItemRoot.transform;
            Items[1].transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Items[1].gameObject.SetActive(false);
        }
        if (data.ItemNum3 != 0)
        {
            Items[2].gameObject.SetActive(true);
            Items[2].m_alignment = AlignMentType.None;
            Items[2].Init(data.ItemID3, data.ItemNum3);
            Items[2].transform.parent = ItemRoot.transform;
            Items[2].transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Items[2].gameObject.SetActive(false);
        }
        // Asks the NGUI grid to lay out its children again on its next update, once slots have
        // been shown or hidden.
        ItemRoot.repositionNow = true;
    }
    #endregion

    #region 监听
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SHARE_AWARDS_SUCCESS.ToString(), OnGetAwardsSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.MARK_AS_SKILLED_PLAYER_SUCCESS.ToString(), OnMarkAsSkilledPlayerSuccess);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SHARE_AWARDS_SUCCESS.ToString(), OnGetAwardsSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.MARK_AS_SKILLED_PLAYER_SUCCESS.ToString(), OnMarkAsSkilledPlayerSuccess);
    }
    #endregion

    #region 网络请求
    //领取奖励
    public void Invoke_Ok()
    {
        // Sends the typed code exactly as it was entered.
        ProxyUser.Instance.ReqGetInviteAward(InviteInput.value);
    }

    public void OnGetAwardsSuccess()
    {
        HudTips.Instance.PlayTip("领取奖励成功", 1, 0);
        // Switches to the tip view directly; the InviteAwards pref is not written here.
        InputRoot.SetActive(false);
        TipRoot.SetActive(true);
    }
    #endregion

    //点击分享
    private void OnMarkAsSkilledPlayerSuccess()
    {
        // A success reply calls Invoke_Share again; OldUser is stored by then, so no request is resent.
        Invoke_Share();
    }

    public void Invoke_Share()
    {
        ProxyUser.Instance.ReqMarkAsSkilledPlayer(true);
        // The share view places the reward grid at y 65; the invite view places it at y 90.
        ItemRoot.transform.localPosition = new Vector3(-95, 65, 0);
        foreach (GameObject gameObject in ShareActiveObjs)
        {
            gameObject.SetActive(true);
        }
        foreach (GameObject gameObject in InviteActiveObjs)
        {
            gameObject.SetActive(false);
        }

        UpdateItemInfo(191);
    }

    public void Invoke_Invite()
    {
        // Init calls this, so the screen always opens on the invite view.
        ItemRoot.transform.localPosition = new Vector3(-95, 90, 0);
        foreach (GameObject gameObject in ShareActiveObjs)
        {
            gameObject.SetActive(false);
        }
        foreach (GameObject gameObject in InviteActiveObjs)
        {
            gameObject.SetActive(true);
        }

        UpdateItemInfo(190);
    }
}
