/*
 * Base for conditions that act on a character: after the usual setup it caches the source state's
 * WorldGoods as a CharacterBase, which is null when the goods is not one.
 */
using UnityEngine;

public class CharacterConditionBase : ConditionBase
{
    protected CharacterBase _character;

    public override void Init(StateBase state,StateBase toState,ConditionType conditionType, ConditionParamBase param)
    {
        base.Init(state, toState, conditionType, param);
        _character = state.WorldGoods as CharacterBase;
    }
}
