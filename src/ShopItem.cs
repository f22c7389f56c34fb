/*
 * One integral-shop entry. Init stores the ShopData, shop type and bought flag, then UpdateUI sets
 * the currency icon, the price, a pooled NewItem child and the bought look. BuyItem sends a
 * purchase request carrying the entry's id, and OnBuyItemResponse marks the entry bought and
 * refreshes only the bought look. The child is borrowed from and returned to the pool under the
 * same resource path.
 */
using UnityEngine;

/// <summary>
/// 商店道具
/// </summary>
public class ShopItem : MonoBehaviour {
	
	private ShopData _data;
	public Transform Pos;
	public UILabel Price;
	public UI2DSprite BuyIcon;
	public UI2DSprite Icon;
    public UIButton Button;
    public int width;
	public SHOP_TYPE ShopType;

    private GameObject _item; 
    private bool _isbuy;

	public void Init(ShopItemPanel manager, ShopData data, SHOP_TYPE type,bool isbuy)
	{
		_data = data;
		ShopType = type;
        _isbuy = isbuy;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // With no data nothing is drawn, and no pooled child is borrowed.
        if (_data == null)
        {
            return;
        }
        UpdateIcon();
        UpdatePrice();
        CreateItem();
        UpdateISBuyIcon();
    }

    private void UpdateIcon()
    {
        // Only integral shops swap in this icon; it is scaled to 0.7, with its height taken from
        // the sprite's aspect ratio.
        if (ShopType.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
            Sprite _iconsprite =
                Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" +
                                              "JiFengXunZhang");
            float _ratio = (float)_iconsprite.rect.width / _iconsprite.rect.height;
            Icon.sprite2D = _iconsprite;
            Icon.width = width;
            Icon.height = (int)(width / _ratio);
            Icon.gameObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);

        }
    }

    private void UpdateISBuyIcon()
    {
        // When bought, BuyIcon turns opaque, every other child sprite is tinted cyan and the
        // button is disabled. Otherwise the other sprites go back to white, BuyIcon is hidden
        // through alpha 0 and the button is enabled.
        if (_isbuy)
        {
            BuyIcon.color = new Color(1f,1f,1f,1f);
            UI2DSprite[] _sprites = GetComponentsInChildren<UI2DSprite>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                if (_sprites[i] != BuyIcon)
                {
                    _sprites[i].color = new Color(0f, 1f, 1f, 1f);
                }
            }
            Button.isEnabled = false;
        }
        else
        {
            BuyIcon.color = new Color(1f, 1f, 1f, 0f);
            UI2DSprite[] _sprites = GetComponentsInChildren<UI2DSprite>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                if (_sprites[i] != BuyIcon)
                {
                    _sprites[i].color = new Color(1f, 1f, 1f, 1f);
                }
            }
            Button.isEnabled = true;
        }
    }
	
	private void UpdatePrice() {
	    Price.text = _data.Price.ToString();
	}
	
	private void CreateItem() {
        // The previous child goes back to the pool first, so repeated UpdateUI calls don't pile up
        // items under Pos.
        ReturnResource();
        _item = PoolManager.Instance.BorrowResource(ResourceType.Hud.ToString() + "/Items/Item", true, 0);
		_item.transform.parent = Pos;
		_item.transform.localPosition = Vector3.zero;
		_item.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
	    NewItem _newItem = _item.GetComponent<NewItem> ();
        // The alignment is set before Init because NewItem lays itself out from it during Init.
        _newItem.m_alignment = AlignMentType.IntergralShopItem;
        _newItem.Init (_data.ItemID, _data.ItemNum);
	}
	public void BuyItem() {

        // An entry already bought sends no further request.
        if (_isbuy)
        {
            return;
        }
        new ReqBuyIntegralShopItem
        {
            gamedata = _data.ID.ToString()
        }.HttpRequest();
	}

    public void ReturnResource()
    {
        if (_item != null)
        {
            PoolManager.Instance.ReturnResource(ResourceType.Hud.ToString() + "/Items/Item",_item, true);
        }
        // _item is cleared in every case, so a later call cannot return the same object to the
        // pool twice.
        _item = null;
    }

    public ShopData GetShopData()
    {
        return _data;
    }

    public void OnBuyItemResponse()
    {
        _isbuy = true;
        UpdateISBuyIcon();
    }

}
