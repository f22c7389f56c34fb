/*
 * Left side of the full item source HUD. UpdateUI reads the manager's item ID and shows the item's
 * name, owned count, attack, defence and health bonuses tinted by quality, its description, its
 * source text and an icon. Init must run first to set the manager.
 */
using UnityEngine;

public class GoodsPathLeftPanel : MonoBehaviour 
{
    HudGoodsGetPathBase _manager;

    public UILabel NameLbl;
    public UILabel HasNumberLbl;

    public GameObject ItemRoot;
    public NewItem Item;

    public UILabel AddAttackLbl;
    public UILabel AddDefenceLbl;
    public UILabel AddHealthLbl;

    public UILabel ItemPathDescriptLbl;
    public UILabel ItemDescriptLbl;

    public void Init(HudGoodsGetPathBase manager)
    {
        _manager = manager;
    }

    public void UpdateUI()
    {
        NewItemData data = DataManager.NewItemData.GetObject(_manager.ItemId, true);


        // A nonzero CardName switch always uses Name; otherwise NameNoIp is preferred whenever it
        // is non-empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            NameLbl.text = data.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(data.NameNoIp))
                NameLbl.text = data.Name;
            else
                NameLbl.text = data.NameNoIp;
        }

        // NGUI color tags: [rrggbb] starts a color and [-] ends it, so only the count is drawn in
        // the second color.
        HasNumberLbl.text = "[623223]拥有[-][ef1e02] " + Common.GetItemNumber(_manager.ItemId).ToString()+"[-] [623223]件[-]";
        // Each bonus line is the quality color string followed by "+" and the value.
        AddAttackLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)data.ItemQuality )+ "+" + data.AttackAdd.ToString();
        AddDefenceLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)data.ItemQuality) + "+" + data.DefenceAdd.ToString();
        AddHealthLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)data.ItemQuality) + "+" + data.HealthAdd.ToString();

        // The description follows the same CardName and NoIp rule as the name.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            ItemDescriptLbl.text = data.Comment;
        }
        else
        {
            if (string.IsNullOrEmpty(data.CommentNoIp))
                ItemDescriptLbl.text = data.Comment;
            else
                ItemDescriptLbl.text = data.CommentNoIp;
        }
        ItemPathDescriptLbl.text = data.GetPathDescript;

        // The icon instance is created on the first update only and reused after that.
        if(Item == null)
        {
            Item = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Item")))
                .GetComponent<NewItem>();
        }

        // Reparenting and resetting the transform on every update keeps the icon centered under
        // ItemRoot.
        Item.transform.parent = ItemRoot.transform;
        Item.transform.localPosition = Vector3.zero;
        Item.transform.localScale = Vector3.one;
        Item.m_alignment = AlignMentType.OnlyPic;
        // The icon is given the item ID and the current owned count.
        Item.Init(_manager.ItemId, Common.GetItemNumber(_manager.ItemId), false);

        
    }
}
