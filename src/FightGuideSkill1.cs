/*
 * Turns CharPause off, triggers guide 1002 and unlocks skill button 0. Guide-button clicks close
 * the tips HUD if one is open. Wave-death ids are collected, and once wave 104 has died the guide
 * moves to FightGuideMoveToSkill2.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
public class FightGuideSkill1: FightGuideStateBase
{
    /// <summary>
    /// Wave ids seen dying during this step, without duplicates. The list is recreated in each
    /// Trigger, so a fresh step starts empty.
    /// </summary>
    private List<int> _dieIds;
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _dieIds=new List<int>();
        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause, false);
        GuideManager.Instance.TriggerGuide(1002);
        _hudBattleTest.BattleSkillBtns[0].SetBtnUnlock(true);
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn); 
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), OnLevelWaveAllDie);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), OnLevelWaveAllDie);
    }

    private void OnClickGuideBtn(int guideBtnId)
    {
        if (HudManager.Instance.GetHud(HudType.HudTips)!=null)
        {
            HudTips.Instance.CloseHud();
        }
    }
    private void OnLevelWaveAllDie(int id)
    {

        if (!_dieIds.Contains(id))
        {
            _dieIds.Add(id);
        }
        // Only 104 matters. For example, ids 102 then 104 leave the list as [102, 104], and the
        // second call switches; ChangeState then releases the listener.
        if (_dieIds.Contains(104))
        {
            _fightGuide.ChangeState(FightGuideStateType.FightGuideMoveToSkill2);
        }
    }
}
