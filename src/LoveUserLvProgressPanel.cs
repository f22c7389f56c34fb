/*
 * Shows the player's level and experience progress through a SliderProgress. Init builds a table
 * from level id to required experience, then passes it to the slider along with the current
 * experience. UpdateUI replays the bar to the latest experience, so Init must run first.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;

public class LoveUserLvProgressPanel : MonoBehaviour
{
    public SliderProgress SliderProgress;
    public UILabel LvLbl;
    public UISlider ExpSlider;
    public UILabel ExpLbl;

    public void Init()
    {
        Dictionary<int, int> dicExps = new Dictionary<int, int>();
        for (int i = 0; i < DataManager.UserLevelData.Objects.Count; i++)
        {
            // Dictionary.Add throws if two level rows share the same ID.
            dicExps.Add(DataManager.UserLevelData.Objects[i].ID, DataManager.UserLevelData.Objects[i].Exp);
        }

        SliderProgress.Init(ProxyUser.Instance.RecLogin.UserInfo.Exp, ExpSlider, ExpLbl, LvLbl, "玩家等级Lv",dicExps, true);
        SliderProgress.SetValueColor("[27014d]", "[ee0800]");
        UpdateUI();

    }

    public void UpdateUI()
    {
        SliderProgress.Play(ProxyUser.Instance.RecLogin.UserInfo.Exp);
    }

}
