/*
 * Drives one fashion entry in a scrolling list: its name, icon, quality frame, how-to-get tip or
 * cost, lock mark and sprite scale. Init stores the owning HUD, the data and an optional scroll
 * view, and records the sprite root's starting scale. SetData resolves the item type, item record
 * and equip type, then UpdateUI redraws everything from them. When a scroll view was given, Update
 * shrinks and fades the entry each frame by its horizontal distance. A click opens the buy-fashion
 * HUD. Under HudXiaKe, it does so only when the fashion panel's current item is set and equals its
 * finished item.
 */
using UnityEngine;
using DG.Tweening;


public class FashionItem : MonoBehaviour {
	public UILabel NameLbl;
	public UI2DSprite BottomSprite;
	public UI2DSprite IconSprite;
	public UILabel TipText;
	public Transform Offset;
	public UI2DSprite ColorSprite;
	private ItemType _itemType;
	private FashionData _data;
	public FashionData Data{get{return _data;}}
	public GameObject CostItemDisplayRoot;
	public UI2DSprite CostItemSprite;
	public UILabel CostValueLbl;
	public GameObject LockRoot;
	public GameObject SpriteRoot;

	private bool _isShopItem;
	private NewItemData _itemData;
	private FashionEquipType _fashionEquipType;

	private GameObject _fashionBg;	//时装品质框
	public GameObject FashionBg{get{return _fashionBg;}}	//时装品质框

	/// <summary>
	/// Owning HUD; Invoke_Click does nothing while this is null.
	/// </summary>
	private HudBase _manager;


	/// <summary>
	/// Inits this instance.
	/// </summary>
	public void Init(HudBase manager, FashionData data,float spriteWponScale = 1.4f , UIScrollView ScrollView = null)
	{
		_manager = manager;
		this._data = data;
		this._uiScrollView = ScrollView;
		// Linear scale falloff used in Update: scale = _scaleSlope * distance + _scaleBase. At distance 100 the
		// scale is about 0.648, and it reaches 0 near 284.4.
		this._scaleSlope = -0.003515625f;
		this._scaleBase = 1f;
		// Alpha falls off the same way but more slowly: at distance 100 it is about 0.703, and it
		// reaches 0 near 336.8.
		this._alphaSlope = -0.00296875f;
		this._alphaBase = 1f;
		// The base scale is captured only on the first Init, so later Init calls don't pick up a
		// scale UpdateUI already multiplied for a weapon.
		if (_init == false)
		{
			this._oldSpriteRootScale = this.SpriteRoot.transform.localScale.x;
			_init = true;
		}
		this._spriteWponScale = spriteWponScale;
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetData(FashionData data, bool isShopItem = false)
	{
		this._isShopItem = isShopItem;
		this._data = data;
		// The item type is derived from ItemId and then used for the icon folder, the equip type,
		// the acquisition path and the sprite scaling.
		_itemType = Common.GetItemType(this._data.ItemId);

		this._itemData = DataManager.NewItemData.GetObject(this._data.ItemId);

		_xianShiHuoDongOpen = true;

		this._fashionEquipType = FashionUtil.GetFashionEquipType(data, this._itemType);

		this.UpdateUI();
	}

	/// <summary>
	/// Updates the User interface.
	/// </summary>
	public void UpdateUI()
	{
		// A nonzero CardName switch always shows Name. Otherwise NameNoIp is preferred whenever it
		// is non-empty.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
		{
			this.NameLbl.text = this._data.Name;
		}
		else
		{
			if (string.IsNullOrEmpty(_data.NameNoIp))
			{
				this.NameLbl.text = this._data.Name;
			}
			else
			{
				this.NameLbl.text = _data.NameNoIp;
			}
		}

		// The same choice is repeated into _tempStr so the raw name length can be tested before
		// the label text is altered.
		_tempStr = string.Empty;
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
		{
			_tempStr = this._data.Name;
		}
		else
		{
			if (string.IsNullOrEmpty(_data.NameNoIp))
			{
				_tempStr = this._data.Name;
			}
			else
			{
				_tempStr = _data.NameNoIp;
			}
		}

		// Two-character names get four spaces inserted after the first character, so a name "AB"
		// shows as "A    B".
		if (_tempStr.Length == 2)
		{
			this.NameLbl.text = this.NameLbl.text.Insert(1, "    ");
		}

		BottomSprite.color = Common.GetFashionBgColor((QUALITY_EMUM)_itemData.ItemQuality);

		// The icon path is Textures/<item type>/<first '|'-separated ModelName entry>.
		this.IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/" + _itemType.ToString() + "/"
			+ Util.GetStringArrayFromString(this._data.ModelName, '|')[0]);

		this.IconSprite.MakePixelPerfect();

		// Hidden by default; the branches below re-enable it only where a cost applies.
		this.CostItemDisplayRoot.gameObject.SetActive(false);


		GetFashionPathType getFashionPathType = FashionUtil.GetGetFashionPathType(this._data, this._itemType, this._isShopItem);

		this.TipText.gameObject.SetActive(true);
		this.TipText.text = FashionUtil.GetFashionPathTypeStr[getFashionPathType];

		// Shop entries never show the tip or the lock. They show the cost unless the path is
		// ByTaoZhuang, in which case they show neither.
		if (this._isShopItem)
		{
			if (getFashionPathType == GetFashionPathType.ByTaoZhuang)
			{
				this.CostItemDisplayRoot.gameObject.SetActive(false);
				this.TipText.gameObject.SetActive(false);
			}
			else
			{
				this.CostItemDisplayRoot.gameObject.SetActive(true);
				this.TipText.gameObject.SetActive(false);
				UpdateCostDisplay();
			}

			if (this.LockRoot != null)
			{
				this.LockRoot.SetActive (false);
			}
		}
		else
		{
			// Outside the shop, a NoGet fashion shows its cost and the lock, while any other path
			// shows the tip text instead.
			if (getFashionPathType == GetFashionPathType.NoGet)
			{
				this.CostItemDisplayRoot.gameObject.SetActive(true);
				this.TipText.gameObject.SetActive(false);
				if (LockRoot != null)
				{
					LockRoot.SetActive (true);
				}
				UpdateCostDisplay();
			}
			else
			{
				this.CostItemDisplayRoot.gameObject.SetActive(false);
				this.TipText.gameObject.SetActive(true);
				if (LockRoot != null)
				{
					LockRoot.SetActive (false);
				}
			}
		}

		// The quality frame is rebuilt only when it is missing or when its name doesn't match the
		// current quality, so a reused item keeps its frame across data of the same quality.
		if (this._fashionBg == null || this._fashionBg.name != "FashionBg_" + this._itemData.ItemQuality.ToString())
		{
			if (this._fashionBg != null)
			{
				GameObject.Destroy(this._fashionBg.gameObject);
			}
			var fashionBg = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Fx/" + "FashionBg_" + this._itemData.ItemQuality.ToString())) as GameObject;
			if (fashionBg != null)
			{
				// Parenting the frame under Offset means the distance scaling in Update also
				// applies to it.
				fashionBg.transform.parent = this.Offset.transform;
				fashionBg.transform.localScale = Vector3.one;
				fashionBg.transform.localPosition = Vector3.zero;
				fashionBg.name = "FashionBg_" + this._itemData.ItemQuality.ToString();
				this._fashionBg = fashionBg;
			}
		}


		//设置武器换了大小
		if (_itemType == ItemType.Weapon)
		{
			// Weapons scale the sprite root by _spriteWponScale relative to the saved base, so a
			// base of 1 with the default becomes 1.4. Skins restore the base, and other types keep
			// the last scale set.
			this.SpriteRoot.transform.localScale = new Vector3(
				this._oldSpriteRootScale * this._spriteWponScale,
				this._oldSpriteRootScale * this._spriteWponScale, 1);
		}

		if (_itemType == ItemType.Skin)
		{
			this.SpriteRoot.transform.localScale = new Vector3(
				this._oldSpriteRootScale,
				this._oldSpriteRootScale, 1);
		}
	}

	/// <summary>
	/// Updates the cost display.
	/// </summary>
	private void UpdateCostDisplay()
	{
		// Looks up the cost currency item. If none exists, the cost icon and amount are left as
		// they were.
		NewItemData costItemData = DataManager.NewItemData.GetObject(this._data.CostItemType);
		if (costItemData == null)
		{
			return;
		}
		var costItemSprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() 
		                                                   + "/Goods/" + costItemData.IconName);
		CostItemSprite.sprite2D = costItemSprite;
		CostValueLbl.text = this._data.CostThisCoin.ToString();
	}


	/// <summary>
	/// _curScale and _curAlpha hold the last values computed in Update.
	/// </summary>
	private float _curScale;
	private float _scaleSlope;
	private float _scaleBase;
	private float _curAlpha;
	private float _alphaSlope;
	private float _alphaBase;
	private UIScrollView _uiScrollView;




	private float _oldSpriteRootScale;

	private bool _xianShiHuoDongOpen;

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{

		if (this._uiScrollView != null)
		{
			// Distance is the scroll view's local x plus this item's local x. The slope formulas
			// below use it as is, with no clamping, so a distance of 200 gives a scale of about
			// 0.297 and an alpha of about 0.406.
			float distant = Mathf.Abs(this._uiScrollView.transform.localPosition.x + this.transform.localPosition.x);
			this._curScale = this._scaleSlope * distant + this._scaleBase;
			this._curAlpha = this._alphaSlope * distant + this._alphaBase;
			this.Offset.transform.localScale = new Vector3(_curScale, _curScale, _curScale);

			this.ColorSprite.color = new Color (1,1,1, this._curAlpha);
		}
	}


	private bool _init;
	private float _spriteWponScale;

	private string _tempStr;



	public void Invoke_Click()
	{
		if (this._manager == null)
		{
			return;
		}

		// The gate below applies only when the owner is a HudXiaKe; any other owner opens the buy
		// HUD directly.
		var xiaKeHud = this._manager as HudXiaKe;

		if (xiaKeHud != null)
		{
			if (xiaKeHud.XiaKeFashionPanel.CurFashionItem == null || xiaKeHud.XiaKeFashionPanel.CurFinishFashionItem != xiaKeHud.XiaKeFashionPanel.CurFashionItem)
			{
				return;
			}
		}

		HudBuyFashion hud = HudManager.Instance.OpenHud(HudType.HudBuyFashion) as HudBuyFashion;
		if (hud != null)
		{
			// The buy HUD receives both the data and the item type resolved in SetData, so SetData
			// must have run before a click.
			hud.SetData(this._data, this._itemType);
		}
	}
}
