/*
 * Gives buttons a virtual Init hook; ButtonCost overrides it to show the icon and amount of the
 * first cost entry for its CostType.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonBase : MonoBehaviour 
{
    public virtual void Init()
    {

    }
}
//消耗按钮
public class ButtonCost : ButtonBase
{
    public UILabel CostValueLbl;
    public UI2DSprite CostSprite;
    public CostType CostType;
    public override void Init()
    {
        base.Init();
        List<NewItemStruct> costList = Common.GetCostData(this.CostType);
        // Only the first entry is shown; with a null or empty list, the sprite and label keep
        // whatever they had.
        if (costList != null && costList.Count != 0)
        {
            NewItemData itemData = DataManager.NewItemData.GetObject(costList[0].id);
            Sprite sp = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + itemData.IconName, false);
            this.CostSprite.sprite2D = sp;
            this.CostValueLbl.text = costList[0].num.ToString();
        }
    }
}
