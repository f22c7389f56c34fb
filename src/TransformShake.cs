/*
 * Shakes this object's position with DOTween's DOShakePosition, using parameters set in the
 * inspector or passed in. New shakes are blocked until the current one finishes or Stop is called.
 */
using UnityEngine;
using DG.Tweening;

// 震动
public class TransformShake : MonoBehaviour
{
    public float Duration = 0.5f;
    public float Strength = 0.05f;
    public int Vibrato = 20;
    public float Randomness = 90;
    public bool Snapping = false;
    public bool Loop = false;

    private bool _init;

    private bool _shaking = false;

    public void Init()
    {
        if (_init)
            return;
        _init = true;
    }

    public void Shake(float duration = 0.5f, float strength = 0.05f, int vibrato = 20, float randomness = 90, bool snapping = false)
    {
        if (_shaking)
            return;

        _shaking = true;
        if (Loop)
        {
            // Infinite loops never complete, so _shaking stays true until Stop.
            transform.DOShakePosition(duration, strength, vibrato, randomness, snapping).SetEase(Ease.Linear).SetLoops(-1).OnComplete(() =>
            {
                _shaking = false;
            });
        }
        else
        {
            transform.DOShakePosition(duration, strength, vibrato, randomness, snapping).SetEase(Ease.Linear).OnComplete(() =>
            {
                _shaking = false;
            });
        }


    }

    public void Stop()
    {
        _shaking = false;
        // DOKill removes every tween on this transform, not only the shake.
        transform.DOKill();
    }

    public void Shake1()
    {
        Shake(Duration, Strength, Vibrato, Randomness, Snapping);
    }

    void Update()
    {
        // The L key fires a shake with the inspector values.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Shake(Duration, Strength, Vibrato, Randomness, Snapping);
        }
    }
}
