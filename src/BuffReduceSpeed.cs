/*
 * Lowers move speed and move-animation speed by a percentage of the character's OldMoveSpeed and
 * OldMoveAnimSpeed while active. End sets both back to those stored values, and each change
 * notifies the animation controller.
 */
using UnityEngine;

public class BuffReduceSpeed : BuffBase
{
    protected BuffReduceSpeedParam _paramB;
    public BuffReduceSpeed()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffReduceSpeed;
        _paramB = buffParam as BuffReduceSpeedParam;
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
        // Old speed 4 with ReduceSpeedValue 25 gives 4 * 0.75 = 3. A value of 100 gives 0, and
        // anything above 100 makes the factor negative.
        _character.MoveCtrl.DefaultMoveSpeed = _character.OldMoveSpeed * (1f - _paramB.ReduceSpeedValue / 100f);
        _character.MoveCtrl.DefaultMoveAnimSpeed = _character.OldMoveAnimSpeed * (1f - _paramB.ReduceSpeedValue / 100f);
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
