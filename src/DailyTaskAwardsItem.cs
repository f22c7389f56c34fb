/*
 * Shows one reward in the awards popup: SetData looks up the item by ID and keeps the count, then
 * UpdateUI fills the icon, quality frame, name and count.
 */
using UnityEngine;

public class DailyTaskAwardsItem : MonoBehaviour 
{
    NewItemData _data;

    public UI2DSprite IconSprite;
    public UI2DSprite IconFrame;
    public UILabel NameLbl;
    int _itemNum;
    public UILabel CostSilverLbl;


    DailyTaskAwardsPanel _manager;

    public void Init(DailyTaskAwardsPanel manger)
    {
        _manager = manger;
    }

    public void SetData(int id,int num)
    {
        _data = DataManager.NewItemData.GetObject(id, true);
        _itemNum = num;

        UpdateUI();
    }

    public void UpdateUI()
    {
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures+"/Goods/" + _data.IconName);
        IconFrame.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_data.ItemQuality);
        NameLbl.text = _data.Name;

        // The reward count is written to CostSilverLbl.
        CostSilverLbl.text = _itemNum.ToString();
    }
}
