/*
 * Reached from FightGuideMoveToSkill3 after spawn 201. It turns CharPause off, triggers guide
 * 1004, grants energy and unlocks skill button 2. It then waits for wave 201 to die before moving
 * to FightGuideSkill3.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class FightGuideSkill3Fail: FightGuideStateBase
{
    private List<int> _dieIds;
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _dieIds = new List<int>();
        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause, false);
        GuideManager.Instance.TriggerGuide(1004);
        // Adds 3 energy points once, for the first skill behaviour with CDType 1. The break stops
        // further grants, and if no skill has that CDType nothing is added.
        foreach (var vSkill in CharacterManager.Instance.Role.SkillCtrl.SkillBtnBehaviors)
        {
            if (vSkill.Value.SkillData.CDType==1)
            {
                CharacterManager.Instance.Role.StatisticsCtrl.AddEnergePoint(3); 
                break;
            }
        }
        _hudBattleTest.BattleSkillBtns[2].SetBtnUnlock(true);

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
    }
    private void OnLevelWaveAllDie(int id)
    {

        if (!_dieIds.Contains(id))
        {
            _dieIds.Add(id);
        }
        // Wave ids are collected without duplicates. As soon as 201 appears the step switches, and
        // that switch releases its listeners.
        if (_dieIds.Contains(201))
        {
            _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill3);
        }
    }
}
