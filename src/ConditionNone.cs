/*
 * Condition with no check of its own: it inherits Pass, which always succeeds.
 */
using UnityEngine;

public class ConditionNone : CharacterConditionBase
{

}
