/*
 * Bobs the object endlessly up and down along local Y with linear DOTween tweens, between points
 * _distance above and below the height it had at Start; each finished tween starts the other.
 */
using UnityEngine;
using DG.Tweening;

public class DialogShine : MonoBehaviour
{
    public float _animDuration;
    public float _distance;
    private float _startPosY;
    private float _endPosY;
    public bool AutoPlay = true;

    void Start()
    {
        // Both bounds are fixed at Start, e.g. y = 100 with _distance = 10 gives 110 and 90, so
        // later moves of the object do not shift them.
        _startPosY = gameObject.transform.localPosition.y + _distance;
        _endPosY = gameObject.transform.localPosition.y - _distance;

        if (AutoPlay)
        {
            PlayAnim();
        }
    }

    public void PlayAnim()
    {
        transform.DOLocalMoveY(_startPosY, _animDuration).SetEase(Ease.Linear).OnComplete(PlayAnimCallback);
    }

    public void PlayAnimCallback()
    {
        transform.DOLocalMoveY(_endPosY, _animDuration).SetEase(Ease.Linear).OnComplete(PlayAnim);
    }


}
