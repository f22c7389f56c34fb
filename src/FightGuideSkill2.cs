/*
 * Turns CharPause off, triggers guide 1003 and unlocks skill button 1. Guide-button clicks close
 * an open tips HUD. Once wave 109 has died it plays this step's tip and ends the guide, which
 * finishes the level-1 path.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class FightGuideSkill2 : FightGuideStateBase
{    
    /// <summary>
    /// Dying wave ids without duplicates; the list is reset on each Trigger.
    /// </summary>
    private List<int> _dieIds;
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _dieIds = new List<int>();
        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause, false);
        GuideManager.Instance.TriggerGuide(1003);
        _hudBattleTest.BattleSkillBtns[1].SetBtnUnlock(true);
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
        if (HudManager.Instance.GetHud(HudType.HudTips) != null)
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
        if (_dieIds.Contains(109))
        {
            // Only 109 ends the step. The two numeric arguments go to HudTips.PlayTip unchanged,
            // with the same values FightGuideBaTi uses.
            HudTips.Instance.PlayTip(_fightGuide.FightGuideTips[_stateType][0],0.8f,130);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideOver);
        }
    }
}
