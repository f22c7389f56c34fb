/*
 * Item detail popup. SetData stores the item and moves the panel to the touch point converted
 * through the current UI camera, then UpdateUI fills in the quality frame, icon, coloured name and
 * description. The NoIp text variants are used only when the server switch equals the IOS control
 * type and that variant is non-empty.
 */
using UnityEngine;

public class HudItemDetail : HudBase
{
	public UI2DSprite Frame;
	public UI2DSprite Icon;
	public UILabel Name;
    public UILabel Content;
	public GameObject Panel;

	private NewItemData _data;
    public override void Init()
    {
        base.Init();
    }

	public void SetData(NewItemData data, Vector2 touchPos)
	{
		if (data == null) {
		    return;
		}
		_data = data;

		Vector2 _convertPos = UICamera.currentCamera.ScreenToWorldPoint (touchPos);
		// The converted point's z is dropped, so the panel sits at depth 0.
		Panel.gameObject.transform.position = new Vector3(_convertPos.x,_convertPos.y,0);
		UpdateUI ();
	}

	/// <summary>
	/// Needs SetData to have stored _data first.
	/// </summary>
	public void UpdateUI()
	{
		QUALITY_EMUM _type = (QUALITY_EMUM)_data.ItemQuality;
		Sprite _sprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + _type.ToString());
		if (_sprite != null)
		{
			Frame.sprite2D = _sprite;
		}

		Sprite _iconsprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + _data.IconName);
		if (_iconsprite != null)
		{
			// Character fragments get a wider icon, 80 instead of 62.
			if (_data.ItemType == (int)ItemType.CharacterFlagment)
			{
				Icon.width = 80;
			}
			else {
				Icon.width = 62;
			}
			Icon.sprite2D = _iconsprite;
		}
	    if (
	        ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int) ServerConfig.ServerConfigControlType.IOS)
	    {
	        // The quality colour prefix and the closing [-] wrap the name in NGUI colour markup.
	        Name.text = Common.GetQualityColorByString(_type) + _data.Name + "[-]";
	    }
	    else if (string.IsNullOrEmpty(_data.NameNoIp))
	    {
	        Name.text = Common.GetQualityColorByString(_type) + _data.Name + "[-]";
	    }
	    else
	    {
	        Name.text = Common.GetQualityColorByString(_type) + _data.NameNoIp + "[-]";
	    }
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)ServerConfig.ServerConfigControlType.IOS)
        {
            Content.text = _data.Comment;
        }
        else if (string.IsNullOrEmpty(_data.CommentNoIp))
	    {
	        Content.text = _data.Comment;
	    }
	    else
	    {
	        Content.text = _data.CommentNoIp;
	    }
	}

	public void CloseDetailPanel()
	{
		gameObject.SetActive (false);
	}
}
