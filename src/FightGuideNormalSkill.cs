/*
 * Turns CharPause off, calls SetEnableWithOutMove(true), shows the right-bottom panel, hides the
 * right-top one, unlocks the normal attack button and triggers guide 1001. Each guide-button click
 * replays tip 0. When wave 101 has all died it shows tip 1 and moves to FightGuideMoveToSkill1.
 */
using UnityEngine;
using Broadcast;

public class FightGuideNormalSkill : FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause, false);
        _hudBattleTest.SetEnableWithOutMove(true);
        _hudBattleTest.RightTopPanelRoot.SetActive(false);
        _hudBattleTest.RightBottomPanelRoot.SetActive(true);
        GuideManager.Instance.TriggerGuide(1001);
        _hudBattleTest.SetEnableWithOutMove(true);
        _hudBattleTest.BattleNormalSkill.SetBtnUnlock(true);
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), OnLevelWaveAllDie);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), OnLevelWaveAllDie);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    private void OnLevelWaveAllDie(int id)
    {
        if (id == 101)
        {
            // Needs a second entry in this step's FightGuideTips list. The next step's Trigger
            // then plays its own tip straight after.
            HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][1]);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideMoveToSkill1);
           
        }
    }

    private void OnClickGuideBtn(int guideBtnId)
    {
        // The click id is not checked, so any guide button replays the tip.
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
    }
}
