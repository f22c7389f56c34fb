/*
 * Shows or hides the tip's TweenAlpha object according to SetPlay's flag.
 */
using UnityEngine;

public class ChapterTip : MonoBehaviour
{
    public TweenAlpha TweenAlpha;

    public void Init(int chapterId)
    {

    }

    public void SetPlay(bool isPlay)
    {
        TweenAlpha.gameObject.SetActive(isPlay);
    }
}
