/*
 * Freezes the character while active. Trigger sets FixedBody, stops the animator and pauses
 * movement, and End undoes all three. Start turns off the effect for buffs shorter than one
 * second.
 */
using UnityEngine;

public class BuffFixedBody : BuffBase
{
    protected float _oldAnimatorSpeed = 1f;
    public BuffFixedBody()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level=1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffFixedBody;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Trigger()
    {
        _character.FixedBody = true;
        // The speed restored on End is fixed at 1, not whatever the animator ran at before the
        // freeze.
        _oldAnimatorSpeed = 1f;
        _character.AnimaCtrl.Animator.speed = 0f;
        _character.MoveCtrl.PauseMove(true);
        base.Trigger();
    }

    public override void Start(bool needPlayFx)
    {
        if (_buffParam.BuffTime < 1f)
        {
            needPlayFx = false;
        }
        base.Start(needPlayFx);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        // The null check lets End run on a buff that has no character bound.
        if (_character != null)
        {
            _character.MoveCtrl.PauseMove(false);
            _character.FixedBody = false;
            _character.AnimaCtrl.Animator.speed = _oldAnimatorSpeed;
        }
        base.End();
    }
}
