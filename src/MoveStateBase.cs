/*
 * Base for the move states: Init binds the owning behavior and key once, Enter resets the
 * elapsed-time counter and Update advances it; the other hooks do nothing unless overridden.
 */
using Broadcast;
using UnityEngine;

public class MoveStateBase
{
    protected MoveBehaviorBase _moveBehavior;

    public MoveState MoveState;

    protected float _timing;

    public virtual void Init(MoveBehaviorBase moveBehavior, MoveState moveState)
    {
        _moveBehavior = moveBehavior;
        MoveState = moveState;
        _timing = 0f;
    }

    public virtual void Enter()
    {
        _timing = 0f;
    }

    public virtual void Update()
    {
        _timing += Time.deltaTime;
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void LateUpdate()
    {
    }

    public virtual void End()
    {
    }
}
