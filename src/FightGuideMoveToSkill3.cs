/*
 * First step on level 2. It hides the pause button, shows the marker at x 2.15, the tip and the
 * joystick finger, and disables skill buttons 0 and 1 until character spawn 201. That spawn hands
 * over to FightGuideSkill3Fail.
 */
using Broadcast;
using UnityEngine;

public class FightGuideMoveToSkill3 : FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _hudBattleTest.PauseButtonRoot.SetActive(false);
        GuideManager.Instance.SetDiBiaoActive(true, new UnityEngine.Vector3(2.15f, -0.5f, -50f));
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
        GuideManager.Instance.JoystickFinger.SetActive(true);
        _hudBattleTest.BattleSkillBtns[0].SetEnable(false);
        _hudBattleTest.BattleSkillBtns[1].SetEnable(false);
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
        // After ChangeState has released this step's listener, the method keeps running and
        // re-enables buttons 0 and 1 through the HUD reference fetched in Trigger.
        // FightGuideSkill3Fail unlocks button 2 itself.
        if (id == 201)
        {
            GuideManager.Instance.JoystickFinger.SetActive(false);
            GuideManager.Instance.SetDiBiaoActive(false, UnityEngine.Vector3.zero);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill3Fail);
            _hudBattleTest.BattleSkillBtns[0].SetEnable(true);
            _hudBattleTest.BattleSkillBtns[1].SetEnable(true);
        }
    }
}
