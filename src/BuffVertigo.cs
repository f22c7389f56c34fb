/*
 * While active, Trigger sets the character's Vertigo flag, switches movement to EndMove and pauses
 * it. End unpauses movement and clears the flag. Start turns off the effect for buffs shorter than
 * one second.
 */
using UnityEngine;

public class BuffVertigo : BuffBase
{
    public BuffVertigo()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level=1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffVertigo;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Trigger()
    {
        _character.Vertigo = true;
        _character.MoveCtrl.ChangeMoveState(MoveState.EndMove);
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
        // Skipped when no character is bound.
        if (_character != null)
        {
            _character.MoveCtrl.PauseMove(false);
            _character.Vertigo = false;
        }
        base.End();
    }
}
