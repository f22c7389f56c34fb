/*
 * Shows the marker at x 18, the joystick finger and this step's tip. It then waits for character
 * spawn 109, hides both and moves to FightGuideSkill2.
 */
using Broadcast;
using UnityEngine;

public class FightGuideMoveToSkill2: FightGuideStateBase 
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        GuideManager.Instance.SetDiBiaoActive(true, new UnityEngine.Vector3(18f, -0.5f, -50f));
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
        GuideManager.Instance.JoystickFinger.SetActive(true);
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
        // Only spawn id 109 advances the guide. The marker and finger are cleared before
        // ChangeState, so FightGuideSkill2 starts without them.
        if (id == 109)
        {
            GuideManager.Instance.JoystickFinger.SetActive(false);
            GuideManager.Instance.SetDiBiaoActive(false, UnityEngine.Vector3.zero);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideSkill2);
        }
    }
}
