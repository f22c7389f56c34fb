/*
 * Plays the configured animation when triggered. It ends the behaviour once _timing reaches
 * PlayTime, and holds while the character has a hit behaviour.
 */
using UnityEngine;

public class AIBehaviorPlayAnim : AIBehaviorBase
{
    AIBehaviorParamPlayAnim _paramP;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        // Trigger and Update read AnimName and PlayTime through this cast.
        _paramP = _stateParam as AIBehaviorParamPlayAnim;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _character.AnimaCtrl.PlayAnim(_paramP.AnimName);
            return true;
        }

        return false;
    }

    public override void Update()
    {
        base.Update();
        if (!Using)
        {
            return;
        }

        if (_character.CurHitBehavior != null)
        {
            return;
        }

        // With the default PlayTime of 2, End(false) runs on the first unblocked Update where
        // _timing is 2 or more.
        if (_timing >= _paramP.PlayTime)
        {
            End(false);
        }
    }

    public override void End(bool forceNotJudge = false)
    {
        base.End(forceNotJudge);
    }
}
