using System;
using System.Collections.Generic;
using UnityEngine;

#if false // kept out of the build: AlignMentType.cs holds the built copy (with None = 0)
public enum AlignMentType
{
	Horizontal,
	Vertical,
	ShowName,//显示图标跟名字
	ShopItem, //商店道具
	AwardTipItem,
	OnlyPic,
	OnlyPicAndNum,
	IntergralShopItem,
	ShowNameAtBottom,
	BottomNameTopFirstPass,
}
#endif

/// <summary>
/// Item icon widget whose labels, colours and positions depend on m_alignment, which must be set
/// before Init.
/// </summary>
public class NewItem : MonoBehaviour {

	public GameObject Root;
	public UI2DSprite m_spritebg; //背景
    public BoxCollider2D Collider2D;
	public UI2DSprite m_icon; //物品图标
	public UILabel m_numLabel; //数量文字
	public UILabel m_itemname; //物品名称
	public AlignMentType m_alignment; //对齐方式

	public Vector3 m_numpos_Horizontal; //竖着的时候文字问题
	public Vector3 m_numpos_Vertical; //横着的时候文字问题
	public Vector3 m_numpos_conner; //右下角显示数量
	public Vector3 m_namepos; //名称的显示位置
    public Vector3 IntegralShopItemNamePos; //名称的显示位置

	public int m_width;

	public GameObject FragmentIcon;

    public List<UI2DSprite> Sprites;
    public UILabel FirstPassFlag;

    private AwardData m_data;
    private int m_ID;
    private string m_num;

	private Vector2 _touchPos;
	private NewItemData _data;

    private string _name;

    /// <summary>
    /// 初始化  
    /// ID为物品ID， num物品数量
    /// </summary>
    /// <param name="ItemID"></param>
    /// <param name="num"></param>
    /// <param name="showFirstPass"></param>
    public void Init(int ItemID, int num = 0, bool showFirstPass = false)
    {
        SetSpritesColor(Color.white);
        m_ID = ItemID;
        // Counts up to 9998 show as is; larger ones show in tens of thousands with one decimal,
        // e.g. 25000 becomes "2.5w" and 9999 becomes "1.0w".
        if (num < 9999)
        {
            m_num = num.ToString();
        }
        else
        {
            m_num = (num / 10000 + (float)((float)(num % 10000) / 10000f)).ToString("0.0") + "w";
        }

        // Icon width is chosen only when the id resolves; otherwise the previous or inspector
        // width is kept.
        if (m_ID != 0)
        {
            NewItemData _newItemData = DataManager.NewItemData.GetObject(m_ID, true) as NewItemData;
            if (_newItemData != null)
            {
                if (_newItemData.ItemType == (int)ItemType.CharacterFlagment)
                {
                    m_width = 54;
                }
                else
                {
                    m_width = 38;
                }
            }
        }
        UpdateUI();
        if (showFirstPass)
        {
            if (FirstPassFlag != null)
            {
                FirstPassFlag.gameObject.SetActive(true);
            }
        }
        else
        {
            if (FirstPassFlag != null)
            {
                FirstPassFlag.gameObject.SetActive(false);
            }
        }
    }

	private void UpdateUI()
    {	
		_data = DataManager.GetItemInfo(m_ID);
		// An id of 0 or an unknown item hides the whole widget.
		if (m_ID == 0 || _data == null)
		{
			Root.gameObject.SetActive(false);
			return;
		}
		Root.gameObject.SetActive (true);
	    if (
	        ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int) ServerConfig.ServerConfigControlType.IOS)
	    {
	        _name = _data.Name;
	    }
	    else if(string.IsNullOrEmpty(_data.NameNoIp))
	    {
	        _name = _data.Name;
	    }
	    else
	    {
	        _name = _data.NameNoIp;
	    }
		// Layout must be applied before the texts below, since some modes set the name label here
		// and it may be overwritten after.
		AdjustAlignment ();

		QUALITY_EMUM _type = (QUALITY_EMUM)_data.ItemQuality;
		Sprite _sprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + _type.ToString());
		m_spritebg.sprite2D = _sprite;

		Sprite _iconsprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + _data.IconName);
		m_icon.sprite2D = null;
        if (_iconsprite != null)
        {
            float _ratio = (float)_iconsprite.rect.width / _iconsprite.rect.height;
            m_icon.sprite2D = _iconsprite;
            m_icon.width = m_width;
			// Height keeps the icon's aspect ratio at the chosen width.
			m_icon.height = (int)(m_width / _ratio);
        }
		else
        {
            Debug.LogError("没有找到:"+_data.IconName);
        }

		m_numLabel.text = m_num;
		if (m_alignment.Equals(AlignMentType.ShowName)) {
			m_itemname.text = string.Format("{0}x{1}",_name,m_num);
		}
		else if (m_alignment.Equals(AlignMentType.ShopItem)) {
			m_itemname.text = _name;
		}
		else if (m_alignment.Equals(AlignMentType.AwardTipItem)) {
			m_itemname.text = string.Format("{0}x{1}",_name,m_num);
		}
		else if (m_alignment.Equals(AlignMentType.IntergralShopItem)) {
			// This mode writes only the count label; the name was already set during layout.
			m_numLabel.text = "x " + m_num;
		}
        else
        {
			m_itemname.text = _name;
		}

		// Both hero and kung-fu fragments get the fragment marker.
		if (_data.ItemType == (int)ItemType.CharacterFlagment || _data.ItemType == (int)ItemType.KungFuFlagmemt) {
		    FragmentIcon.gameObject.SetActive(true);
		}
        else
        {
            FragmentIcon.gameObject.SetActive(false);
		}
    }

	/// <summary>
	/// 调整不同对齐方式的显示
	/// </summary>
    private void AdjustAlignment()
    {
		if (m_alignment.Equals(AlignMentType.Vertical))
		{
			m_spritebg.color = new Color(1f, 1f, 1f, 1f); //竖着的时候背景框需要显示
			m_numLabel.gameObject.SetActive(true);
			m_itemname.gameObject.SetActive(false);

			m_numLabel.fontSize = 17;
			m_numLabel.pivot = UIWidget.Pivot.Right;
			m_numLabel.alignment = NGUIText.Alignment.Automatic;
			m_numLabel.transform.localPosition = m_numpos_Vertical;
		}
		else if (m_alignment.Equals(AlignMentType.Horizontal))
		{
			m_spritebg.color = new Color(1f, 1f, 1f, 0f);  //竖着的时候背景框隐藏
			m_numLabel.gameObject.SetActive(true);
			m_itemname.gameObject.SetActive(false);

			m_numLabel.fontSize = 22;
			m_numLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
			m_numLabel.pivot = UIWidget.Pivot.Left;
			m_numLabel.alignment = NGUIText.Alignment.Left;
			m_numLabel.transform.localPosition = m_numpos_Horizontal;
		}
		else if (m_alignment.Equals(AlignMentType.ShowName))
		{
			m_spritebg.color = new Color(1f, 1f, 1f, 1f);  // 显示名称框需要显示
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(true);

			m_itemname.fontSize = 22;
			m_itemname.pivot = UIWidget.Pivot.Left;
			m_itemname.alignment = NGUIText.Alignment.Left;
			m_itemname.transform.localPosition = m_numpos_Horizontal;
		}
		else if (m_alignment.Equals(AlignMentType.ShopItem))
		{
			m_spritebg.color = new Color(1f, 1f, 1f, 1f);  
			m_numLabel.gameObject.SetActive(true);
			m_numLabel.fontSize = 14;
			m_numLabel.pivot = UIWidget.Pivot.Center;
			m_numLabel.alignment = NGUIText.Alignment.Automatic;
			m_numLabel.transform.localPosition = m_numpos_conner;

			m_itemname.gameObject.SetActive(false);
			m_itemname.fontSize = 22;
			m_itemname.pivot = UIWidget.Pivot.Center;
			m_itemname.alignment = NGUIText.Alignment.Automatic;
			m_itemname.transform.localPosition = m_namepos;
	    }
		else if (m_alignment.Equals(AlignMentType.AwardTipItem))
		{
			m_spritebg.color = new Color(1f, 1f, 1f, 1f);  
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(true);
			m_itemname.fontSize = 20;
			m_itemname.pivot = UIWidget.Pivot.Center;
			m_itemname.alignment = NGUIText.Alignment.Automatic;
			m_itemname.transform.localPosition = m_namepos;
			// Award tip items disable their collider, so they do not open the detail panel on tap.
			Collider2D.collider2D.enabled = false;
		}
        else if (m_alignment.Equals(AlignMentType.OnlyPic))
        {
			m_spritebg.color = new Color(1f, 1f, 1f, 1f);  // 显示名称框需要显示
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(false);
        }
		else if (m_alignment.Equals(AlignMentType.OnlyPicAndNum))
		{
			m_spritebg.color = new Color(1f, 1f, 1f, 1f); 
			m_numLabel.gameObject.SetActive(true);
			m_numLabel.fontSize = 16;
			m_numLabel.pivot = UIWidget.Pivot.BottomRight;
			
			m_itemname.gameObject.SetActive(false);
			m_itemname.fontSize = 22;
			m_itemname.pivot = UIWidget.Pivot.Center;
			m_itemname.alignment = NGUIText.Alignment.Automatic;
			m_itemname.transform.localPosition = m_namepos;
        }
        else if (m_alignment.Equals(AlignMentType.IntergralShopItem))
        {
            m_spritebg.color = new Color(1f, 1f, 1f, 1f);  // 显示名称框需要显示
            m_numLabel.gameObject.SetActive(true);
            m_numLabel.fontSize = 13;
            m_numLabel.pivot = UIWidget.Pivot.Center;
            m_numLabel.alignment = NGUIText.Alignment.Automatic;
            m_numLabel.transform.localPosition = new Vector3(0f, -34f, 0f);


            m_itemname.gameObject.SetActive(true);
			m_itemname.text = _name;
			m_itemname.fontSize = 11;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.effectStyle = UILabel.Effect.None;
            m_itemname.color = new Color(0f, 0f, 0f);
            m_itemname.transform.localPosition = IntegralShopItemNamePos;
        }

        else if (m_alignment.Equals(AlignMentType.ShowNameAtBottom))
        {
            m_spritebg.color = new Color(1f, 1f, 1f, 1f);  
            m_numLabel.gameObject.SetActive(false); 
            m_itemname.gameObject.SetActive(true);

            m_itemname.text = _name; 
            m_itemname.fontSize = 16;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.effectStyle = UILabel.Effect.None;
            m_itemname.color = new Color(0f, 0f, 0f);
            // The effect style ends as Outline; the earlier None assignment is overridden.
            m_itemname.effectStyle = UILabel.Effect.Outline;
            m_itemname.effectDistance = new Vector2(0.4f, 0.4f);
            m_itemname.transform.localPosition = new Vector3(0f,-40f,0f);
        }
        else if (m_alignment.Equals(AlignMentType.BottomNameTopFirstPass))
        {
            m_spritebg.color = new Color(1f, 1f, 1f, 1f);
            m_numLabel.gameObject.SetActive(false);

            // This mode shows the first-pass flag even though Init then sets it from showFirstPass
            // afterwards.
            FirstPassFlag.gameObject.SetActive(true);
            FirstPassFlag.transform.localPosition = new Vector3(0f,36f,0f);


            m_itemname.gameObject.SetActive(true);
            m_itemname.text = _name; 
            m_itemname.fontSize = 16;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.effectStyle = UILabel.Effect.None;
            m_itemname.color = new Color(0f, 0f, 0f);
            m_itemname.effectStyle = UILabel.Effect.Outline;
            m_itemname.effectDistance = new Vector2(0.4f, 0.4f);
            m_itemname.transform.localPosition = new Vector3(0f, -40f, 0f);
        }
    }

	public void OpenDetailPanel()
	{
		// The press position is captured so the detail panel opens where the user tapped.
		_touchPos = Input.mousePosition;
		if (_data != null) {
			HudItemDetail _detailPanel = HudManager.Instance.OpenHud(HudType.HudItemDetail,true, null,true) as HudItemDetail;
			if (_detailPanel != null) {
				_detailPanel.SetData(_data,_touchPos);
			}
		}
	}

    public void SetSpritesColor(Color color)
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
            if (Sprites[i] != null)
            {
                Sprites[i].color = color;
            }
        }
    }
}
