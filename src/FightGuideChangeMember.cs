/*
 * On entry it turns the CharPause running type off and triggers guide 1008. The first guide-button
 * click marks the change-member guide done in player preferences and ends the guide.
 */
using Broadcast;
using UnityEngine;

public class FightGuideChangeMember : FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause,false);
        GuideManager.Instance.TriggerGuide(1008);
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    void OnClickGuideBtn(int guideBtnId)
    {
        // With this preference at 1, GetStartGuideStateType no longer picks this step.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ChangeMemberGuide.ToString(), 1);
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideOver);
    }
}
