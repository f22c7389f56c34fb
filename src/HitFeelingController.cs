/*
 * Freezes a character's animator for a set duration as hit feedback. It sets the speed to 0 and
 * restores the saved speed once Update has counted the duration down. A Trigger while a freeze is
 * active is ignored rather than extended.
 */
using UnityEngine;

/// <summary>
/// 震动反馈
/// </summary>
public class HitFeelingController
{
    private CharacterBase _character;
    private float _duration;
    private bool _trigger;
    private float _timing;
    private float _oldSpeed;

    public void Init(CharacterBase character)
    {
        _character = character;
        End();
    }
    
    public void Trigger(float duration)
    {
        if (_trigger)
        {
            return;
        }
        _duration = duration;
        _trigger = true;
        _timing = 0;
        _oldSpeed = _character.AnimaCtrl.Animator.speed;
        _character.AnimaCtrl.Animator.speed = 0;
    }

    public void Update()
    {
        if (_trigger)
        {
            _timing += Time.deltaTime;
            if (_timing >= _duration)
            {
                End();
            }
        }
    }

    public void End()
    {
        if (!_trigger)
        {
            return;
        }
        // The saved speed is restored only if the speed is still 0, so a speed set elsewhere
        // during the freeze is kept.
        if (_character.AnimaCtrl.Animator.speed == 0)
        {
            _character.AnimaCtrl.Animator.speed = _oldSpeed;
        }
        _trigger = false;
        _timing = 0;
    }
}
