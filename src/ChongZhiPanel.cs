/*
 * Wraps a shop grid: Init shows the panel and loads the grid as the ChongZhi shop type, UpdateUI
 * redraws it, and Close only hides the panel.
 */
using UnityEngine;

public class ChongZhiPanel : MonoBehaviour 
{
	public NewShopPanel NewShopPanel;
	
	public void Init()
	{
		gameObject.SetActive(true);
		NewShopPanel.Init(HudShopType.ChongZhi);
	}
	
	public void UpdateUI()
	{		
		NewShopPanel.UpdateUI();
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
