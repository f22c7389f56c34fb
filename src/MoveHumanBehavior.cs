/*
 * Adds nothing, so it moves exactly as MoveBehaviorBase does.
 */
using Broadcast;
using DG.Tweening;
using UnityEngine;

#pragma warning disable

public class MoveHumanBehavior : MoveBehaviorBase
{
}
