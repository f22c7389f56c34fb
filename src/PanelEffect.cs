using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

/// <summary>
/// A UI slide-in (and optional scale-in) of one transform: Do plays StartPosition to EndPosition,
/// rewind plays it back. Position or scale only move when their start and end differ.
/// </summary>
public class PanelEffect : MonoBehaviour
{
    public Transform Trans;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public float PositionDuration = 0.3f;
    public Vector3 StartScale = Vector3.one;
    public Vector3 EndScale = Vector3.one;
    public float ScaleDuration = 0.3f;
    public Ease Ease = Ease.OutBack;

    /// <summary>
    /// Seconds the effect runs, not counting its delay.
    /// </summary>
    public float Duration
    {
        get
        {
            float duration = 0;
            if (StartPosition != EndPosition)
            {
                duration = PositionDuration;
            }
            if (StartScale != EndScale && ScaleDuration > duration)
            {
                duration = ScaleDuration;
            }
            return duration;
        }
    }

    protected void Awake()
    {
        if (Trans == null)
        {
            Trans = transform;
        }
    }

    public void Do(float delay = 0, bool rewind = false, TweenCallback callback = null)
    {
        if (Trans == null)
        {
            Trans = transform;
        }
        Trans.DOKill();
        if (StartPosition != EndPosition)
        {
            Trans.localPosition = rewind ? EndPosition : StartPosition;
            Trans.DOLocalMove(rewind ? StartPosition : EndPosition, PositionDuration).SetDelay(delay).SetEase(rewind ? Ease.Linear : Ease);
        }
        if (StartScale != EndScale)
        {
            Trans.localScale = rewind ? EndScale : StartScale;
            Trans.DOScale(rewind ? StartScale : EndScale, ScaleDuration).SetDelay(delay).SetEase(rewind ? Ease.Linear : Ease);
        }
        if (callback != null)
        {
            float total = delay + Duration;
            if (total <= 0)
            {
                callback();
            }
            else
            {
                DOTween.To(x => { }, 0f, 1f, total).OnComplete(callback);
            }
        }
    }
}
