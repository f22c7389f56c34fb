/*
 * Hub for the resource levels. It asks the server for level info both in Init and through the
 * batched ReqWeb path. Each UPDATE_RESOURCE_LEVEL_DATA broadcast re-initialises the two level
 * panels with this HUD as their owner.
 */
using UnityEngine;
using Broadcast;
/// <summary>
/// 荣耀之路（活动副本）
/// </summary>
public class HudResources : HudBase
{
    public ResourcesLevelPanel ResourcesLiLianPanel;
    public ResourcesLevelPanel ResourcesShangJinPanel;
    public ResourcesRewardPanel ResourcesRewardPanel;

    public override void Init1()
    {
        base.Init1();
    }

    public override void Init()
    {
        base.Init();
        // Sent on its own, apart from the request batch that ReqWeb builds.
        new ReqResourceLevelInfo().HttpRequest();
    }

    public override void ReqWeb()
    {
        base.ReqWeb();
        // Queued with any requests from the base class and then sent together by HttpRequest.
        AddReq(new ReqResourceLevelInfo());
        HttpRequest();
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_RESOURCE_LEVEL_DATA.ToString(), UpdateUI);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_RESOURCE_LEVEL_DATA.ToString(), UpdateUI);
    }

    public void OnOpenRewardResult()
    {
    }

    void UpdateUI()
    {
        ResourcesLiLianPanel.Init(this);
        ResourcesShangJinPanel.Init(this);
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
