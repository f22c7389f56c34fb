/*
 * Sets the character's Invincible flag while the buff is active; the BuffPoison and BuffGanDian
 * ticks check this flag before dealing damage. When effects are enabled, Trigger also starts a
 * colour flash.
 */
using UnityEngine;

public class BuffInvincible : BuffBase
{
    public BuffInvincible()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level=1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffInvincible;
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
        _character.Invincible = true;
        if (_needPlayFx)
        {
            _character.AnimaCtrl.ShowColor(0.6f, -1, new Color(1f, 1f, 1f, 0.6f), new Color(1f, 1f, 1f, 0.3f));
        }
        base.Trigger();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        // End clears the flag and resets the sprite colour, whether or not a flash was started.
        _character.Invincible = false;
        _character.AnimaCtrl.ResetSpriteColor();
        base.End();
    }
}
