/*
 * Dialog HUD that runs the base HUD setup and then passes itself to the Init of its left and right
 * panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudEquipDialog : HudBase {

    public EquipDiaLeftPanel EquipDiaLeftPanel;
    public EquipDiaRightPanel EquipDiaRightPanel;

    public List<int> testIds;

    public override void Init()
    {
        base.Init();

        EquipDiaLeftPanel.Init(this);
        EquipDiaRightPanel.Init(this);
    }

}
