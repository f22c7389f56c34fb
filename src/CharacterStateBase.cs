/*
 * Base for character states: after the base setup it caches the world goods as a CharacterBase, or
 * null for other goods; the AddToState and OnGUI overrides only pass through to StateBase.
 */
using UnityEngine;

public class CharacterStateBase : StateBase
{
    protected CharacterBase _character;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        // This must run after base.Init, because base.Init is what assigns _worldGoods.
        _character = _worldGoods as CharacterBase;
    }

    public override void AddToState(StateBase toState, ConditionBase condition)
    {
        base.AddToState(toState, condition);
    }

    public override void OnGUI()
    {
        base.OnGUI();
    }
}
