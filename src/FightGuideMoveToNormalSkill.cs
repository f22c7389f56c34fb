/*
 * Opening step of level 1. It calls SetEnableWithOutMove(false) and SetEnableWithHealthBar(false),
 * hides the pause button and locks each skill button. It then shows the first tip, the joystick
 * finger and a marker at a fixed position, and waits for character spawn 101 to hand over to
 * FightGuideNormalSkill.
 */
using Broadcast;

public class FightGuideMoveToNormalSkill : FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        _hudBattleTest.SetEnableWithOutMove(false);
        _hudBattleTest.PauseButtonRoot.SetActive(false);
        // Later steps unlock these one at a time: the normal attack button, then buttons 0, 1 and
        // 2.
        for (int i = 0; i < _hudBattleTest.BattleSkillBtns.Count; i++)
        {
            _hudBattleTest.BattleSkillBtns[i].SetBtnUnlock(false);
        }
        _hudSingle.SetEnableWithHealthBar(false);

        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
        GuideManager.Instance.JoystickFinger.SetActive(true);
        GuideManager.Instance.SetDiBiaoActive(true,new UnityEngine.Vector3(4.75f,-0.5f,-50f));
    }
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(),OnStartSpwawnLevelCharacter);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }

    private void OnStartSpwawnLevelCharacter(int id)
    {
        // Other spawn ids are ignored. On 101 the finger and marker are hidden before the switch
        // so they do not carry into the next step.
        if (id==101)
        {
            GuideManager.Instance.SetDiBiaoActive(false,UnityEngine.Vector2.zero);
            GuideManager.Instance.JoystickFinger.SetActive(false);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideNormalSkill);
        }
    }

    public override void Update()
    {
        base.Update();
    }
    public override void End()
    {
        base.End();
    }
}
