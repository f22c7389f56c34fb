/*
 * Terminal step: it registers no listeners and runs only the base trigger and timing code.
 */
using Broadcast;
using UnityEngine;

public class FightGuideOver: FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
    }

    public override void Update()
    {
        base.Update();
    }
    public override void End()
    {
        base.Update();
    }
}
