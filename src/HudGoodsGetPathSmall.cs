/*
 * Compact item source HUD: it shows the right-hand source list plus the item's name, owned count
 * and icon. Init links the list panel to this HUD, and UpdateUI draws everything.
 */
using UnityEngine;

public class HudGoodsGetPathSmall : HudGoodsGetPathBase
{
    public GoodsPathRightPanel EquipDiaRightPanel;

    public UILabel NameLbl;
    public UILabel HasNumberLbl;

    public GameObject ItemRoot;
    public NewItem Item;

    #region 初始化
    public override void Init()
    {
        base.Init();

        EquipDiaRightPanel.Init(this);
    }
    
    #endregion

    #region 显示界面

    public override void UpdateUI()
    {
        // The source list is rebuilt before the item lookup, so it still updates when the lookup
        // returns null.
        EquipDiaRightPanel.UpdateUI();

        NewItemData data = DataManager.NewItemData.GetObject(ItemId, true);

        // With no item record, the name, count and icon keep their previous contents.
        if (data == null)
            return;

        // Unlike the left panel, this always shows Name without checking the CardName switch.
        NameLbl.text = data.Name;
        HasNumberLbl.text = "拥有 " + Common.GetItemNumber(ItemId).ToString() + " 件";

        // The icon instance is created on the first update only and reused after that.
        if (Item == null)
        {
            Item = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Item")))
                .GetComponent<NewItem>();
        }

        Item.transform.parent = ItemRoot.transform;
        Item.transform.localPosition = Vector3.zero;
        Item.transform.localScale = Vector3.one;
        Item.m_alignment = AlignMentType.OnlyPic;
        Item.Init(ItemId, Common.GetItemNumber(ItemId), false);

    }
    #endregion
}
