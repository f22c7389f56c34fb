/*
 * Heals the character by a percentage of max health at a fixed interval while the buff is active.
 * Trigger sets the interval counter to full, so the first heal comes on the same or next Update
 * rather than one interval later. After that, each Update runs the base lifetime check and then
 * advances the counter.
 */
using UnityEngine;

public class BuffAddHealth : BuffBase
{
    protected BuffAddHealthParam _paramB;
    float _intervalTiming = 0f;
    public BuffAddHealth()
        : base()
    {
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffAddHealth;
        _paramB = buffParam as BuffAddHealthParam;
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

    public override void End()
    {
        base.End();
    }
    public void ChangeHealth()
    {
        // The heal is a truncated percentage of max health: MaxHealth 250 with AddHealthValue 10
        // gives (int)25.0 = 25. That value is passed both as the offset to the new total and as
        // the change.
        int v = (int)(_character.CharacterUnit.MaxHealth * _paramB.AddHealthValue * 0.01f);
        _character.UpdateHealth(_character.CharacterUnit.CurHealth + v, v);
    }
}
