/*
 * Full item source HUD: Init hands this HUD to the left and right panels, and UpdateUI redraws
 * both.
 */
using UnityEngine;

public class HudGoodsGetPath : HudGoodsGetPathBase
{
    public GoodsPathLeftPanel EquipDiaLeftPanel;
    public GoodsPathRightPanel EquipDiaRightPanel;

    #region 初始化
    public override void Init()
    {
        base.Init();

        EquipDiaLeftPanel.Init(this);
        EquipDiaRightPanel.Init(this);
    }
    
    #endregion

    #region 显示界面

    public override void UpdateUI()
    {
        EquipDiaLeftPanel.UpdateUI();
        EquipDiaRightPanel.UpdateUI();
    }

    #endregion
}
