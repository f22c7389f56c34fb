/*
 * Shows the WuGong skill button root and triggers guide 1007. The first guide-button click stores
 * the WuGong guide as done in player preferences and ends the guide.
 */
using Broadcast;
using UnityEngine;

public class FightGuideWuXue: FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _hudBattleTest.WuGongSkillBtnRoot.SetActive(true);
        GuideManager.Instance.TriggerGuide(1007);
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
        // With the preference at 1, GetStartGuideStateType no longer picks FightGuideMoveToWuXue.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.WuGongGuide.ToString(), 1);
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideOver);
    }
    private void OnLevelWaveAllDie(int id)
    {
    }
}
