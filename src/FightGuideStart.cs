/*
 * Picks the first real step through GetStartGuideStateType and switches to it; on None this step
 * stays current and does nothing.
 */
using UnityEngine;
public class FightGuideStart: FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        FightGuideStateType type= FightGuide.Instance.GetStartGuideStateType();
        if (type!=FightGuideStateType.None)
        {
            fightGuide.ChangeState(type);
        }
    }
}
