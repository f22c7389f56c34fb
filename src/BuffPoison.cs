/*
 * Takes a percentage of max health from the character at a fixed interval while the buff is
 * active, with no damage while the character is Invincible. Trigger fills the interval counter so
 * damage starts without a full wait. Each Update after the base lifetime check advances the
 * counter.
 */
using UnityEngine;

public class BuffPoison : BuffBase
{
    protected BuffPoisonParam _paramB;
    float _intervalTiming = 0f;
    public BuffPoison()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffPoison;
        _paramB = buffParam as BuffPoisonParam;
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
        _intervalTiming = _paramB.Interval;
        base.Trigger();
    }

    public override void Update()
    {
        base.Update();
        if (!_using)
        {
            return;
        }
        _intervalTiming += Time.deltaTime;
        if (_intervalTiming >= _paramB.Interval)
        {
            _intervalTiming = 0f;
            ChangeHealth();
        }
    }

    public void ChangeHealth()
    {
        if (_character.Invincible)
        {
            return;
        }
        // The change is negative and truncated: MaxHealth 200 with ReduceHealthValue 5 gives
        // (int)-10.0 = -10. That value is passed both as the offset to the new total and as the
        // change.
        int v = (int)(_character.CharacterUnit.MaxHealth * -_paramB.ReduceHealthValue * 0.01f);
        _character.UpdateHealth(_character.CharacterUnit.CurHealth + v, v);
    }

    public override void End()
    {
        base.End();
    }
}
