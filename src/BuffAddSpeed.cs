/*
 * Raises move speed and move-animation speed by a percentage of the character's stored
 * OldMoveSpeed and OldMoveAnimSpeed while the buff is active. End sets both back to those stored
 * values. Trigger and End both notify the animation controller so it picks up the new speed.
 */
using UnityEngine;

public class BuffAddSpeed : BuffBase
{
    protected BuffAddSpeedParam _paramB;
    public BuffAddSpeed()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffAddSpeed;
        _paramB = buffParam as BuffAddSpeedParam;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Start(bool needPlayFx)
    {
        base.Start(needPlayFx);
    }

    public override void Trigger()
    {
        // Scaling from the Old values rather than the current defaults keeps repeated triggers
        // from compounding: old speed 4 with AddSpeedValue 25 gives 4 * 1.25 = 5.
        _character.MoveCtrl.DefaultMoveSpeed = _character.OldMoveSpeed * (1f + _paramB.AddSpeedValue / 100f);
        _character.MoveCtrl.DefaultMoveAnimSpeed = _character.OldMoveAnimSpeed * (1f + _paramB.AddSpeedValue / 100f);
        _character.AnimaCtrl.NotifyChangeAnimaSpeed();
        base.Trigger();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        _character.MoveCtrl.DefaultMoveSpeed = _character.OldMoveSpeed;
        _character.MoveCtrl.DefaultMoveAnimSpeed = _character.OldMoveAnimSpeed;
        _character.AnimaCtrl.NotifyChangeAnimaSpeed();
        base.End();
    }
}
