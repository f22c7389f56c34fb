/*
 * Builds and lays out a grid of NewShopItem cells for one shop type from gift bag records. SetData
 * picks the offers: silver and gold shops take the first Count matching records, while other shops
 * reuse ids saved in PlayerPrefs for the current config version, or else draw a random set or take
 * the first Count and save them. Init stores the shop type, which also keys the saved ids, and
 * UpdateUI creates cells on first use and refreshes each from the user's sold and bought lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewShopPanel : MonoBehaviour 
{
	public List<GiftBagType> GiftBagTypes;
	
	private List<NewShopItem> _items;
	
	private HudShopType _hudShopType;
	private List<GiftBagData> _datas;
	
	public bool CanRandom;
	public int Count = 8;

	#region 功能
	
	public void Init(HudShopType type)
	{
		_hudShopType = type;
		
		SetData();
		// A pending random request from WebServerMonitor replaces the offers once for the DaoJu
		// shop and is then cleared.
		if (WebServerMonitor.NeedRandomDaoJuShop && _hudShopType == HudShopType.DaoJu)
		{
			RandomData();
			WebServerMonitor.NeedRandomDaoJuShop = false;
		}
		
		UpdateUI();
	}
	
	public void UpdateUI()
	{
		// Cells are created once, one per offer present on that call; later calls reuse them and
		// index them by _datas, so the offer count must not grow past the cell count.
		if (_items == null || _items.Count == 0)
		{
			_items = new List<NewShopItem>();
			foreach (GiftBagData data in _datas)
			{
				NewShopItem item = ((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/HudShop/ShopItem") as GameObject)).GetComponent<NewShopItem>();
				item.transform.parent = transform;
				item.transform.localScale = Vector3.one;
				_items.Add(item);
			}
		}

		for (int i = 0; i < _datas.Count; i++)
		{
			_items[i].Init();
			_items[i].SetData(_datas[i],ProxyUser.Instance.RecLogin.UserInfo.SoldGiftBags.Contains(_datas[i].Id),ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_datas[i].Id) == false);
			if (_hudShopType == HudShopType.DaoJu)
			{
				// Four cells per row: index 5 lands in column 1, row 1, at (111.7, -145) in the
				// DaoJu grid; the other types space columns by 116.5.
				_items[i].transform.localPosition = new Vector3(i % 4 * 111.7f, i / 4 * -145, 0);
			}
			else if (_hudShopType == HudShopType.ChongZhi)
			{
				_items[i].transform.localPosition = new Vector3(i % 4 * 116.5f, i / 4 * -145, 0);
			}
			else if (_hudShopType == HudShopType.JiFen)
			{
				_items[i].transform.localPosition = new Vector3(i % 4 * 116.5f, i / 4 * -145, 0);
			}
			else if (_hudShopType == HudShopType.ZhaoCai)
			{
				_items[i].transform.localPosition = new Vector3(i % 4 * 116.5f, i / 4 * -145, 0);
			}
			_items[i].gameObject.SetActive(true);
		}
	}
	
	public void SetData()
	{
		string itemShopGiftBagIdsStr = GetItemShopPlayerPrefs();
		
		_datas = new List<GiftBagData>();
		
		// Silver and gold shops skip the saved ids and list the first Count matching records.
		if (!GiftBagTypes.Contains(GiftBagType.BuySilver) && !GiftBagTypes.Contains(GiftBagType.BuyGold))
		{
			if (string.IsNullOrEmpty(itemShopGiftBagIdsStr))
			{
				if (CanRandom)
				{
					RandomData();
				}
				else
				{
					int count = 0;
					foreach (GiftBagData data in DataManager.GiftBagData.Objects)
					{
						if (GiftBagTypes.Contains(data.GiftBagType))
						{
                            if (count >= Count) // 最大道具个数
							{
								break;
							}
							_datas.Add(data);
							count++;
						}
					}
				}
				SetItemShopPlayerPrefs();
			}
			else
			{
				// Saved ids are joined by underscores and each is looked up again in the gift bag
				// table.
				int[] giftBagIds = itemShopGiftBagIdsStr.GetIntArrayFromString('_');
				for (int i = 0; i < giftBagIds.Length; i++)
				{
					_datas.Add(DataManager.GiftBagData.GetObject(giftBagIds[i]));
				}
			}
		}
		else
		{
			int count = 0;
			foreach (GiftBagData data in DataManager.GiftBagData.Objects)
			{
				if (GiftBagTypes.Contains(data.GiftBagType))
				{
                    if (count >= Count) // 最大道具个数
					{
						break;
					}
					_datas.Add(data);
					count++;
				}
			}
		}
		
		// Runs on every path after any saving, so changes it makes to _datas are not in the saved
		// ids.
		Common.ServerControlSomeGiftBags(ref _datas);
	}
	
	public void RandomData()
	{
		_datas = new List<GiftBagData>();
		List<GiftBagData> data = new List<GiftBagData>();
		foreach (GiftBagData d in DataManager.GiftBagData.Objects)
		{
			if (GiftBagTypes.Contains(d.GiftBagType))
			{
				data.Add(d);
			}
		}
		// Draws Count distinct offers without repeats; fewer than Count matching gift bags yields
		// all of them.
		for (int i = 0; i < Count && data.Count > 0; i++)
		{
			int index = Random.Range(0, data.Count);
			GiftBagData d = data[index];
			data.RemoveAt(index);
			_datas.Add(d);
		}
		
		// Saving the draw keeps the same offers on later SetData calls until the config version
		// changes or a new draw happens.
		SetItemShopPlayerPrefs();
	}
	
	public void UpdateItemDisplay(int giftBagId)
	{
		if (_items == null)
		{
			return;
		}
		
		for (int i = 0; i < _items.Count; i++)
		{
			if (_items[i].GiftBagData != null && _items[i].GiftBagData.Id == giftBagId)
			{
				_items[i].SetData(_items[i].GiftBagData, ProxyUser.Instance.RecLogin.UserInfo.SoldGiftBags.Contains(_datas[i].Id), ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_datas[i].Id) == false);
			}
		}
	}

	#endregion 功能

	#region 持久储存
	private string GetItemShopPlayerPrefs()
	{
		// Ids saved under another config version count as absent, so a version change forces a new
		// selection.
		if (PlayerPrefsUtil.GetString(PlayerPrefsEnum.ItemShopGiftBagIdsVersion.ToString() + "_" + (int)_hudShopType) != ConfigManager.Instance.Version)
		{
			return string.Empty;
		}
		return PlayerPrefsUtil.GetString(PlayerPrefsEnum.ItemShopGiftBagIds.ToString() + "_" + (int)_hudShopType);
	}
	
	private void SetItemShopPlayerPrefs()
	{
		SetItemShopPlayerPrefs(_datas);
	}
	
	private void SetItemShopPlayerPrefs(List<GiftBagData> datas)
	{
		// Records ids joined with underscores, such as 12_7_30, under keys suffixed with the shop
		// type value; an empty or null list saves nothing and leaves the old record.
		if (datas == null || datas.Count == 0)
		{
			return;
		}

		string record = string.Empty;
		for (int i = 0; i < datas.Count; i++)
		{
			record += datas[i].Id;
			if (i < datas.Count - 1)
			{
				record += "_";
			}
		}
		
		PlayerPrefsUtil.SetString(PlayerPrefsEnum.ItemShopGiftBagIds.ToString() + "_" + (int)_hudShopType, record);
		PlayerPrefsUtil.SetString(PlayerPrefsEnum.ItemShopGiftBagIdsVersion.ToString() + "_" + (int)_hudShopType, ConfigManager.Instance.Version);
	}
	#endregion 持久储存
}
