/*
 * Row that links to a game system where an item can be obtained. SetData stores the system type,
 * UpdateUI maps it to a HUD type for the icon and title, and a click closes the parent HUD and
 * then opens that HUD.
 */
using UnityEngine;

public class GoodsGetItemSmall : GoodsGetItemBase
{

    SystemType _systemType;
    HudType _hudType;

    public override void Init(HudGoodsGetPathBase manager)
    {
        base.Init(manager);
    }

    public void SetData(SystemType systemType)
    {
        _systemType = systemType;
        UpdateUI();
    }

    public override void UpdateUI()
    {
        // The mapped HUD type is kept because Invoke_Click opens it later.
        _hudType = Common.SystemToHudsDict[_systemType];

        // The icon file is named after the HudType enum value.
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/HudIcon/" + _hudType);
        
        IconSprite.MakePixelPerfect();
        TitleLbl.text = ((SystemChineseType)_systemType).ToString();
    }

    #region 点击
    public override void Invoke_Click()
    {
        base.Invoke_Click();
        HudBase hud = HudManager.Instance.OpenHud(_hudType);


        // Only a nested HUD, opened with a known source HUD, records that source as formerHud.
        if (hud != null && hud.HudLevelType == HudLevelType.Nest && _manager.SourceHud != HudType.None)
        {
            HudMain.Instance.NestCommonPanel.formerHud = _manager.SourceHud;
        }

    }
    #endregion
}
