/*
 * Shows one lover's portrait and liking level. The portrait is the sprite whose happiness type
 * matches the player's current happiness for that lover. The level comes from comparing the
 * player's liking value with the LikingLvData thresholds.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoverItem : MonoBehaviour
{
    LoveData _data;
    public LoveData Data
    {
        get
        {
            return _data;
        }
    }

    public UI2DSprite IconSprite;
    public UI2DSprite Bg;
    public UILabel LoveLv;
    private int _likingLv = 0;
    public void Init(LoveData data)
    {
        _data = data;
        UpdateUI();
    }

    public void UpdateUI()
    {
        string iconString = null;
        List<HappinessData> happinessDatas = DataManager.GetHappinessDatas(_data.Id);
        int happiness = ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_data.Id].Happiness;
        HappinessType happinessType = DataManager.GetHappinessType(_data.Id, happiness);

        // If several rows share the type, the last one wins. If none match, iconString stays null
        // and the path ends in "/Love/".
        foreach (HappinessData happiness_LV in happinessDatas)
            if (happiness_LV.HappinessType == happinessType)
                iconString = happiness_LV.SpriteName;

        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Love/" + iconString);
        IconSprite.MakePixelPerfect();


        List<LikingLvData> likingLvDatas = DataManager.LikingLvData.Objects;
        // Keeps the Id of the last row whose MinLikingValue is strictly below the liking value.
        // For example, thresholds 0, 100 and 300 with liking 150 pick the second row. If no row
        // qualifies, _likingLv keeps its previous value.
        foreach (LikingLvData likingLvData in likingLvDatas)
            if (ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_data.Id].Liking > likingLvData.MinLikingValue)
                _likingLv = likingLvData.Id;

        LoveLv.text = _likingLv.ToString();
    }
}
