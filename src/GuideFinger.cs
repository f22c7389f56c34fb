/*
 * SetDepth gives the guide finger's panel one value for both depth and sorting order, and Move
 * places the finger at a start point and then tweens it to an end point.
 */
using UnityEngine;
using DG.Tweening;

public class GuideFinger : MonoBehaviour
{
    public UIPanel UIPanel;

    public void SetDepth(int depth)
    {
        this.UIPanel.depth = depth;
        this.UIPanel.sortingOrder = depth;
    }

    public void Move(Vector2 startPos, Vector2 endPos, float duration)
    {
        transform.localPosition = startPos;
        transform.DOLocalMove(endPos, duration);
    }
}
