/*
 * Sets AttackNormalAllDis to true and triggers guide 1005. The first guide-button click moves to
 * FightGuideBaTi, which clears the flag when skill 2003 ends.
 */
using Broadcast;
using UnityEngine;


public class FightGuideSkill3 : FightGuideStateBase
{

    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        GameRunningData.Instance.AttackNormalAllDis = true;
        GuideManager.Instance.TriggerGuide(1005);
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

    private void OnClickGuideBtn(int guideBtnId)
    {
        // Any button id advances the guide, and the flag stays set across the switch.
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideBaTi);
    }
}
