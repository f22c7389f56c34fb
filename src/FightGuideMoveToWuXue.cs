/*
 * Hides the WuGong skill button root on entry and waits for character spawn 401 to move to
 * FightGuideWuXue, which shows the root again.
 */
using Broadcast;
using UnityEngine;

public class FightGuideMoveToWuXue: FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _hudBattleTest.WuGongSkillBtnRoot.SetActive(false);
        // With no equipped WuGong the step ends at once. ChangeState runs inside this Trigger, so
        // this step's listener is released before it can see spawn 401.
        if (ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong==null || ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count==0)
        {
            fightGuide.ChangeState(FightGuideStateType.FightGuideOver);
        }
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }

    void OnStartSpwawnLevelCharacter(int id)
    {
        if (id == 401)
        {
            _fightGuide.ChangeState(FightGuideStateType.FightGuideWuXue);
        }
    }
}
