/*
 * Final step of the level-2 sequence: it waits for the BATI_VERTIGO broadcast, then shows this
 * step's tip and ends the guide.
 */
using Broadcast;
using UnityEngine;

public class FightGuideBaTi:FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(),OnStartSpwawnLevelCharacter);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_END_PLOT.ToString(), OnEndPlot);
        BroadcastMsg.Instance.AddListener(MSG_FIGHT.BATI_VERTIGO.ToString(), OnBaTiVertigo);
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.MAIN_ROLE_END_SKILL.ToString(), OnMainRoleEndSkill);
    }
    /// <summary>
    /// Must release the same four handlers added above, or they keep firing after the step is
    /// replaced.
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_END_PLOT.ToString(),OnEndPlot);
        BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.BATI_VERTIGO.ToString(), OnBaTiVertigo);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.MAIN_ROLE_END_SKILL.ToString(), OnMainRoleEndSkill);
    }

    void OnStartSpwawnLevelCharacter(int id)
    {
    }

    /// <summary>
    /// When plot 10001 finishes, guide 1009 is triggered; other plot ids are ignored.
    /// </summary>
    void OnEndPlot(int plotId)
    {
        if (plotId == 10001)
        {
            GuideManager.Instance.TriggerGuide(1009);
        }
    }

    void OnClickGuideBtn(int guideBtnId)
    {

    }

    void OnBaTiVertigo()
    {
        // Uses tip index 0 of the FightGuideBaTi entry, then moves to FightGuideOver, whose switch
        // releases these listeners.
        HudTips.Instance.PlayTip(_fightGuide.FightGuideTips[_stateType][0],0.8f,130);
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideOver);
    }

    void OnMainRoleEndSkill(int skillId)
    {
        // When skill 2003 ends, AttackNormalAllDis is cleared; FightGuideSkill3 set it to true on
        // entry.
        if (skillId == 2003)
        {
            GameRunningData.Instance.AttackNormalAllDis = false;
        }
    }

}
