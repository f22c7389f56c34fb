/*
 * Tab bar that switches HudXiaKe between the character, skin, weapon and detail views. Each
 * Invoke_ handler first hides every tab's objects through InitPanelState and then shows its own
 * group. It then opens or closes the fashion panel, role detail panel, character GFX panel and
 * arrow through the manager, and sets the manager's detail display. The skin and weapon tabs call
 * OpenPanel before SetData, so the fashion panel accepts center callbacks for the new type.
 */
using System.Collections.Generic;
using UnityEngine;

public class XiaKeGuidePanel : MonoBehaviour
{
	private CardInfo _selectCardInfo;

	public List<GameObject> XiaKeObjs;

	public List<GameObject> FashionObjs;

	public List<GameObject> WeaponObjs;

	public List<GameObject> DetailObjs;

	private HudXiaKe _manager;

	/// <summary>
	/// Set through the property or SetInitClickPanelIndex and reset to 0 by Init1; nothing here
	/// reads it.
	/// </summary>
	private int _initClickPanelIndex;

	public GameObject DetailBtn;

	public int InitClickPanelIndex
	{
		get
		{
			return _initClickPanelIndex;
		}
		set
		{
			_initClickPanelIndex = value;
		}
	}

	public void Init1()
	{
		_initClickPanelIndex = 0;
	}

	public void Init(HudXiaKe manager)
	{
		_manager = manager;
		// The selection is copied once at Init, so NeedDetailBtn uses this copy rather than later
		// selections.
		_selectCardInfo = _manager.SelectCardInfo;
	}

	public void InitPanelState()
	{
		for (int i = 0; i < XiaKeObjs.Count; i++)
		{
			XiaKeObjs[i].SetActive(false);
		}
		for (int j = 0; j < FashionObjs.Count; j++)
		{
			FashionObjs[j].SetActive(false);
		}
		for (int k = 0; k < WeaponObjs.Count; k++)
		{
			WeaponObjs[k].SetActive(false);
		}
		for (int l = 0; l < DetailObjs.Count; l++)
		{
			DetailObjs[l].SetActive(false);
		}
	}

	public void NeedDetailBtn()
	{
		if (_selectCardInfo != null)
		{
			// A card whose level is 4 hides the detail button. With no selection the button keeps
			// its state.
			if (DataManager.CardData.GetObject((int)_selectCardInfo.CardId).Level == 4)
			{
				DetailBtn.SetActive(false);
			}
			else
			{
				DetailBtn.SetActive(true);
			}
		}
	}

	public void Invoke_XiaKe()
	{
		InitPanelState();
		for (int i = 0; i < XiaKeObjs.Count; i++)
		{
			XiaKeObjs[i].SetActive(true);
		}
		// The fashion panel is hidden only if it is active.
		if (_manager.XiaKeFashionPanel.gameObject.activeSelf)
		{
			_manager.XiaKeFashionPanel.gameObject.SetActive(false);
		}
		_manager.XiaKeRightPanel.CharGFXPanel.ClosePanel();
		_manager.XiaKeRightPanel.ArrowRoot.SetActive(false);
		// If the detail display is open, it is closed; otherwise the fashion slide-in is replayed.
		if (_manager.OpenDetail)
		{
			_manager.SetDetailDisplay(false);
		}
		else
		{
			_manager.XiaKeFashionPanel.DoChangeFashionType();
		}
		// The character tab and the detail tab both end with the right panel resetting its fashion
		// preview.
		_manager.XiaKeRightPanel.OnResetFashion();
	}

	public void Invoke_Clothe()
	{
		InitPanelState();
		for (int i = 0; i < FashionObjs.Count; i++)
		{
			FashionObjs[i].SetActive(true);
		}
		// The role detail panel is hidden so the fashion strip replaces it.
		_manager.XiaKeRoleDetailPanel.gameObject.SetActive(false);
		_manager.XiaKeFashionPanel.OpenPanel(ItemType.Skin);
		// Filters the strip by the right panel's selected card data, not by this panel's copy.
		_manager.XiaKeFashionPanel.SetData(_manager.XiaKeRightPanel.SelectCardData, ItemType.Skin);
		_manager.XiaKeRightPanel.CharGFXPanel.OpenPanel();
		_manager.XiaKeRightPanel.CharGFXPanel.SetData(_manager.SelectCardInfo);
		_manager.XiaKeRightPanel.ArrowRoot.SetActive(true);
		if (!_manager.OpenDetail)
		{
			_manager.SetDetailDisplay(true);
		}
		// The slide-in plays on every skin or weapon tab click.
		_manager.XiaKeFashionPanel.DoChangeFashionType();
	}

	public void Invoke_Weapon()
	{
		InitPanelState();
		for (int i = 0; i < WeaponObjs.Count; i++)
		{
			WeaponObjs[i].SetActive(true);
		}
		_manager.XiaKeRoleDetailPanel.gameObject.SetActive(false);
		_manager.XiaKeFashionPanel.OpenPanel(ItemType.Weapon);
		_manager.XiaKeFashionPanel.SetData(_manager.XiaKeRightPanel.SelectCardData, ItemType.Weapon);
		_manager.XiaKeRightPanel.CharGFXPanel.OpenPanel();
		_manager.XiaKeRightPanel.CharGFXPanel.SetData(_manager.SelectCardInfo);
		_manager.XiaKeRightPanel.ArrowRoot.SetActive(true);
		if (!_manager.OpenDetail)
		{
			_manager.SetDetailDisplay(true);
		}
		_manager.XiaKeFashionPanel.DoChangeFashionType();
	}

	public void Invoke_OpenDetail()
	{
		InitPanelState();
		for (int i = 0; i < DetailObjs.Count; i++)
		{
			DetailObjs[i].SetActive(true);
		}
		// The detail tab swaps the fashion panel for the role detail panel, filled with the
		// manager's current selection.
		_manager.XiaKeFashionPanel.gameObject.SetActive(false);
		_manager.XiaKeRoleDetailPanel.gameObject.SetActive(true);
		_manager.XiaKeRoleDetailPanel.SetData(_manager.SelectCardInfo);
		_manager.XiaKeRightPanel.CharGFXPanel.OpenPanel();
		_manager.XiaKeRightPanel.CharGFXPanel.SetData(_manager.SelectCardInfo);
		_manager.XiaKeRightPanel.ArrowRoot.SetActive(true);
		if (!_manager.OpenDetail)
		{
			_manager.SetDetailDisplay(true);
		}
		_manager.XiaKeRightPanel.OnResetFashion();
	}

	/// <summary>
	/// The default of 0 matches the reset done by Init1.
	/// </summary>
	public void SetInitClickPanelIndex(int index = 0)
	{
		_initClickPanelIndex = index;
	}
}
