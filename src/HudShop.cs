/*
 * Top-level shop HUD holding four tab panels and a decoration object. A static group-button event
 * drives tab switching: each HudShop click ID opens one panel and closes the other three, while
 * SetData marks which tab button is selected. Messages about recorded sold gift bags or updated
 * items are forwarded to the three panels that own a shop grid so the affected offer is redrawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudShop : HudBase
{
	public DaoJvPanel DaoJvPanel;
	public LibaoPanel LibaoPanel;
	public ChongZhiPanel ChongZhiPanel;
	public ZhaoCaiPanel ZhaoCaiPanel;
	public GameObject DecorateObj;
	
	public List<MainButton> _tabBtns;
	private bool _addOnButtonClick = false;
	
	public void SetData(HudShopType hudShopType)
	{
		// Buttons are matched by position to the shop type's integer value: index i is selected
		// when i + 1 equals it, so a type value of 3 selects index 2.
		for (int i = 0; i < _tabBtns.Count; i++)
		{
			if (i + 1 == (int)hudShopType)
			{
				_tabBtns[i].Init(true);
			}
			else
			{
				_tabBtns[i].Init(false);
			}
		}
	}
	
	public override void Init1()
	{
		base.Init1();
		// The flag stops a repeated Init1 from subscribing the static click event twice, which
		// would run OnButtonClick twice per click; ReleaseListener clears it.
		if (!_addOnButtonClick)
		{
			MainButton.OnGroupButtonClick += this.OnButtonClick;
			_addOnButtonClick = true;
		}
		
		SetData(HudShopType.DaoJu);
	}
	
	public override void Init()
	{
		base.Init();
	}
	
	public override void AddListener()
	{
		base.AddListener();
		DaoJvPanel.AddListener();
		
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
	}
	
	public override void ReleaseListener()
	{
		base.ReleaseListener();
		if (_addOnButtonClick)
		{
			MainButton.OnGroupButtonClick -= this.OnButtonClick;
			_addOnButtonClick = false;
		}
		DaoJvPanel.ReleaseListener();
		
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
	}
	
	private void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
	{
		// Clicks from other button types are ignored; ID 2 is the only tab that hides the
		// decoration object.
		if (ButtonType == MainButton.MainButton_Type.HudShop)
		{
			switch (ID)
			{
			case 1:
				DaoJvPanel.Init();
				LibaoPanel.Close();
				ChongZhiPanel.Close();
				ZhaoCaiPanel.Close();
				DecorateObj.SetActive(true);
				break;
			case 2:
				LibaoPanel.Init();
				DaoJvPanel.Close();
				ChongZhiPanel.Close();
				ZhaoCaiPanel.Close();
				DecorateObj.SetActive(false);
				break;
			case 3:
				LibaoPanel.Close();
				DaoJvPanel.Close();
				ChongZhiPanel.Init();
				ZhaoCaiPanel.Close();
				DecorateObj.SetActive(true);
				break;
			case 4:
				LibaoPanel.Close();
				DaoJvPanel.Close();
				ChongZhiPanel.Close();
				ZhaoCaiPanel.Init();
				DecorateObj.SetActive(true);
				break;
			}
		}
	}
	
	public void UpdateUI()
	{
		DaoJvPanel.UpdateUI();
		LibaoPanel.UpdateUI();
		ChongZhiPanel.UpdateUI();
		ZhaoCaiPanel.UpdateUI();
	}
	
	/// <summary>
	/// LibaoPanel has no shop grid, so only the other three panels are told about the changed gift
	/// bag.
	/// </summary>
	private void UpdateItemDisplay(int giftBagId)
	{
		DaoJvPanel.NewShopPanel.UpdateItemDisplay(giftBagId);
		ChongZhiPanel.NewShopPanel.UpdateItemDisplay(giftBagId);
		ZhaoCaiPanel.NewShopPanel.UpdateItemDisplay(giftBagId);
	}
	
	public override void GoTo (string param)
	{
		base.GoTo(param);
		// Only the parameter "3" changes the tab selection, marking the ChongZhi button selected.
		if (param == "3")
		{
			SetData(HudShopType.ChongZhi);
		}
	}
}
