/*
 * A compact item widget showing an icon and a "+count" label with an optional green bonus; it can
 * open the shared detail popup at the tap position. NewItemStruct pairs an item id with a count.
 */
using UnityEngine;

public class NewItem2 : MonoBehaviour
{
    public UI2DSprite m_icon; //物品图标
    public UILabel m_numLabel; //数量文字

    private int m_ID;
    private int m_num;
    private int _addNum;
    private Vector2 _touchPos;
    private NewItemData _data;
    public void Init(int ItemID, int num, int addNum = 0)
    {
        m_ID = ItemID;
        m_num = num;
        _addNum = addNum;
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Item data is looked up again only when nothing is cached yet or the id has changed.
        if (_data == null || _data.ID != m_ID)
        {
            _data = DataManager.GetItemInfo(m_ID);
        }
        Sprite _iconsprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + _data.IconName);
        m_icon.sprite2D = _iconsprite;
        if (_addNum != 0)
        {
           // For example, num 5 and addNum 3 give "+5" followed by "+3" in NGUI green markup.
           m_numLabel.text = "+" + m_num.ToString()+"[00ff00]+" + _addNum + "[-]";
        }
        else
        {
            m_numLabel.text = "+" + m_num.ToString();
        }
        m_numLabel.gameObject.SetActive(true);
    }

    public void OpenDetailPanel()
    {
        _touchPos = Input.mousePosition;
        // _data is set only by UpdateUI, so nothing opens before Init has run.
        if (_data != null)
        {
            HudItemDetail _detailPanel = HudManager.Instance.OpenHud(HudType.HudItemDetail, true, null, true) as HudItemDetail;
            if (_detailPanel != null)
            {
                _detailPanel.SetData(_data, _touchPos);
            }
        }
    }
}

public class NewItemStruct
{
    public int id;
    public int num;

    public NewItemStruct (int _id, int _num)
	{
        id = _id;
        num = _num;
    }
}
