/*
 * A PVP rank badge that shows up to LevelStar star objects. On a change where the icon differs,
 * every star is hidden while the badge is flat. After the badge is restored, the new data is
 * committed and ShowAllStarEffect lights or removes stars one after another. ChangeFinish runs
 * after the last one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpDuanWeiItem : DuanWeiItem
{
    public List<GameObject> Stars;
    public List<PanelEffect> StarEffect;

    public override void UpdateUI(ParagraphData data)
    {
        base.UpdateUI(data);
        for (int i = 0; i < Stars.Count; i++)
        {
            // Stars with an index below LevelStar are shown; for example, LevelStar 2 shows
            // Stars[0] and Stars[1].
            if (i < _data.LevelStar)
            {
                Stars[i].gameObject.SetActive(true);
            }
            else
            {
                Stars[i].gameObject.SetActive(false);
            }
        }
    }

    public void HideAllStars()
    {
        for (int i = 0; i < Stars.Count; i++)
        {
            Stars[i].SetActive(false);
        }
    }

    public override void ChangeScaleToZeroFinish()
    {
        base.ChangeScaleToZeroFinish();
        // Reached from Change only when the icons differ, so the stars are cleared here and grow
        // back from zero for the new rank.
        if (_data.IconName == _newData.IconName)
        {
            return;
        }
        else
        {
            HideAllStars();
        }

    }

    public override void ChangeScaleZeroToNormalFinish()
    {
        base.ChangeScaleZeroToNormalFinish();
        // The new rank becomes current before the star animation, which reads _data.LevelStar.
        _data = _newData;
        ShowAllStarEffect(ChangeFinish);
    }

    public override void ChangeFinish()
    {
        base.ChangeFinish();    
    }

    /// <summary>
    /// 按顺序特效显示星星
    /// </summary>
    /// <param name="callback"></param>
    public void ShowAllStarEffect(DG.Tweening.Core.TweenCallback callback)
    {
        bool add = false;
        int curShowStarCount = 0;
        for (int i = 0; i < Stars.Count; i++)
        {
            if (Stars[i].activeSelf)
            {
                curShowStarCount++;
            }
        }
        // Lighting or removing is chosen by comparing the target count with the number of stars
        // active now.
        if (_data.LevelStar > curShowStarCount)
        {
            add = true;
        }
        else
        {
            add = false;
        }
        int circle = 0;//圈数
        float totalTime = 0;
        if (add)
        {
            for (int i = 0; i < _data.LevelStar; i++)
            {
                if (Stars[i].activeSelf == false)
                {
                    Stars[i].gameObject.SetActive(true);
                    // Each star waits 0.3s longer than the one before: the first starts at 0.15s,
                    // the next at 0.45s, and so on.
                    ShowStarEffect(i, (0.3f * circle) + 0.15f);
                    circle++;
                }
            }
        }
        else
        {
            // Removal starts at index 2, so Stars and StarEffect need at least three entries;
            // active stars from the top down are played rewound.
            for (int i = 2; i >= _data.LevelStar; i--)
            {
                if (Stars[i].activeSelf == true)
                {
                    ShowStarEffect(i, (0.3f * circle) + 0.15f, true);
                    circle++;
                }
            }
        }
        // The callback waits for the last staggered star. For example, two stars lit gives 0.15 +
        // 0.6 = 0.75s; if no star changed, it waits 0.15s.
        totalTime = 0.15f + (0.3f * circle);
        GameRunningData.Instance.Timer(totalTime, () =>
        {
            if (callback != null)
            {
                callback();
                callback = null;
            }
        });
    }
    public void ShowStarEffect(int index, float delay, bool rewind = false, DG.Tweening.Core.TweenCallback callback = null)
    {
        // The effect is pointed at its star before it plays.
        StarEffect[index].Trans = Stars[index].transform;
        StarEffect[index].Do(delay, rewind, callback);
    }
}
