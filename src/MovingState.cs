/*
 * Move state that drives movement. Each frame it calls the behavior's Moving step and, when move
 * animation is on and no skill runs, keeps the moving animation playing.
 */
using UnityEngine;

public class MovingState : MoveStateBase
{
    AnimatorStateInfo _info;

    public override void Enter()
    {
        base.Enter();
        if (_moveBehavior.PlayAnimWhenMove && _moveBehavior.Character.UsingSkill() == false)
        {
            _moveBehavior.Character.AnimaCtrl.PlayMovingAnim();
        }
    }

    public override void Update()
    {
        base.Update();

        _moveBehavior.Moving();

        if (_moveBehavior.PlayAnimWhenMove)
        {
            // Reads animator layer 1; if another animation has replaced Moving there, Moving is
            // started again, so the walk animation recovers after an interruption.
            _info = _moveBehavior.Character.AnimaCtrl.Animator.GetCurrentAnimatorStateInfo(1);
            //是否在播放移动动画
            if (!_info.IsName("Moving") && _moveBehavior.Character.UsingSkill() == false)
            {
                _moveBehavior.Character.AnimaCtrl.PlayMovingAnim();
            }
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    public override void End()
    {
        base.End();
    }
}
