/*
 * Shows the liking level bar for a lover and pulses a heart when the level goes up. Init must run
 * first, to collect and disable the heart's tweeners. SetData re-inits the slider on a lover
 * change, works out the level, and plays the heart effect when the level differs from the last one
 * kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoveLikingProgressPanel : MonoBehaviour
{
    public SliderProgress SliderProgress;
    public UILabel LvLbl;
    public UISlider ExpSlider;
    public UILabel ExpLbl;
    private int _loveId;

    private int _lv;
    private int _oldlv;
    public UI2DSprite LoveHeart;
    private UITweener[] _tweeners;

    public void Init()
    {
        _tweeners = LoveHeart.GetComponents<UITweener>();
        foreach (UITweener tween in _tweeners)
        {
            tween.enabled = false;
        }
        // A zero marks "no level seen yet", so the first SetData after Init only records a level.
        _oldlv=0;
    }

    public void SetData(int loveId)
    {
        if (_loveId != loveId)
        {
            Dictionary<int, int> valueMaxs = new Dictionary<int, int>();
            // Maps each level id to its minimum liking, which gives the slider its level bounds.
            for (int i = 0; i < DataManager.LikingLvData.Objects.Count; i++)
            {
                valueMaxs.Add(DataManager.LikingLvData.Objects[i].Id, DataManager.LikingLvData.Objects[i].MinLikingValue);
            }
            SliderProgress.Init(ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[loveId].Liking, ExpSlider, ExpLbl, LvLbl, string.Empty,valueMaxs,true);
        }

        // Keeps the id of the last entry whose minimum is strictly below the liking. With
        // ascending minimums of 0, 100 and 300 for ids 1 to 3, a liking of 150 gives 2, and
        // exactly 100 gives 1. If no entry matches, _lv keeps its previous value.
        foreach (LikingLvData data in DataManager.LikingLvData.Objects)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[loveId].Liking > data.MinLikingValue)
            {
                _lv = data.Id;
            }
        }
        if(_oldlv==0)
        {
            _oldlv = _lv;
        }
        if (_lv != _oldlv)
        {
            PlayEffect();
        }
        _oldlv = _lv;

        _loveId = loveId;
        SliderProgress.Play(ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[loveId].Liking, null);
    }

    public void PlayEffect()
    {
       // Each tweener restarts from the beginning. The finish callback puts the heart back to full
       // alpha and scale one.
       foreach (UITweener tween in _tweeners)
        {
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();
            tween.SetOnFinished(LoveHeartAnimFinishCallBack);
        }
    }
    
    public void LoveHeartAnimFinishCallBack()
    {
        LoveHeart.alpha = 1f;
        LoveHeart.transform.localScale = Vector3.one;
    }
   
}
