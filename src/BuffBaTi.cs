/*
 * Sets the character's BaTi flag when the buff triggers and clears it on End. Delay, duration,
 * effect playback and removal from the character are left to BuffBase.
 */
using UnityEngine;

public class BuffBaTi : BuffBase
{
    public BuffBaTi()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffBaTi;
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
        _character.BaTi = true;
        base.Trigger();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        _character.BaTi = false;
        base.End();
    }
}
