/*
 * Big picture tile for one offer. Init resolves Id to a gift bag or, failing that, a lottery set
 * and shows its picture, and Invoke_Detail opens the matching buy or lottery HUD. A controlled
 * tile can have its Id replaced by a gift id from the server control data.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiBaoBigPicItem : MonoBehaviour 
{
	public UI2DSprite PicSprite;
	public bool IsControl;
	
	public int Id;
	
	private GiftBagData _giftBagData;
	private List<LotteryData> _lotteryDatas;
	
	public void Init()
	{
		// The server gift id replaces Id only on controlled tiles, once control data has been
		// requested and received and the id is nonzero.
		if (IsControl 
			&& ProxyUser.Instance.RecServerControl != null 
			&& ProxyUser.Instance.HasReqServerControl 
			&& ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
		{
			Id = (int)ProxyUser.Instance.RecServerControl.GiftPack.GiftId;
		}

		_lotteryDatas = new List<LotteryData>();
		_giftBagData = null;
		
		_giftBagData = DataManager.GiftBagData.GetObject(Id);
		// A gift bag record takes priority; the lottery list is looked up only when Id matches no
		// gift bag.
		if (_giftBagData == null)
		{
			_lotteryDatas = DataManager.GetLotteryData(Id);
		}
		
		UpdateUI();
	}
	
	public void UpdateUI()
	{
		if (_giftBagData != null)
		{
			PicSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Shop/Pic/" + _giftBagData.Pic);
		}
		else if (_lotteryDatas != null && _lotteryDatas.Count != 0)
		{
			PicSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Shop/Pic/" + _lotteryDatas[0].Pic);
		}
	}

	public void Invoke_Detail()
	{
		if (_giftBagData != null)
		{
			HudBuyGiftBag bagHud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
			bagHud.SetData(_giftBagData.Id, IsControl, true);
		}
		else if (_lotteryDatas != null && _lotteryDatas.Count != 0)
		{
			HudLottery hud = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
			List<int> numList = new List<int>();
			// Draws already made for this lottery are passed on; a missing or null entry becomes
			// an empty list.
			if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryDatas[0].LotteryId))
			{
				numList = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryDatas[0].LotteryId];
				if (numList == null)
				{
					numList = new List<int>();
				}
			}

			hud.SetData(_lotteryDatas, numList, false);
		}
	}
}
