/*
 * Shows the panel and has each big picture tile resolve and draw its offer on Init; UpdateUI does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LibaoPanel : MonoBehaviour 
{
	public List<LiBaoBigPicItem> Items;
	
	public void Init()
	{
		gameObject.SetActive(true);
		
		for (int i = 0; i < Items.Count; i++)
		{
			Items[i].Init();
		}
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	public void UpdateUI()
	{
	}
}
