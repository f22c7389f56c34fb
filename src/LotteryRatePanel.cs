/*
 * Overlay on a gift bag in the lottery list. It shows whether the bag has been drawn and, for
 * IsXiYou bags that are still drawable, the chance of hitting that bag. Init stores the bag and
 * the water-height parameters; UpdateUI then reads CanLotteryGiftBagIds through the manager's
 * Manager to set the flag and the rate.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryRatePanel : MonoBehaviour {
	public GameObject HasGetFlag;
	public GameObject RateFlag;
	public UILabel RateLbl;
    public List<UI2DSprite> WaterSprites;

    private GiftBagData _giftBagData;
	private LotteryItemsPanel _manager;
	private float _value;
    private float _paramA;
    private float _paramB;
    private bool _canShowRate;

    public void Init(GiftBagData giftBagData, LotteryItemsPanel manager, bool canShowRate = true) {
        _canShowRate = canShowRate;
        _giftBagData = giftBagData;
        _manager = manager;

        // The water height is 79 times the rate plus _paramB, which evaluates to 12.
        _paramA = 79f;
        _paramB = 12 - 0 * _paramA;
	}

	public void UpdateUI() {
        if(_giftBagData == null) {
            return;
        }

        // A bag still in CanLotteryGiftBagIds hides the flag. Otherwise the flag shows, placed at
        // x -24 for IsXiYou bags and at 0 for other bags.
        if(_manager.Manager.CanLotteryGiftBagIds.Contains(_giftBagData.Id)) {
            HasGetFlag.SetActive(false);
        }
        else {
            if(_giftBagData.IsXiYou) {
                HasGetFlag.transform.localPosition = new Vector3(-24f, HasGetFlag.transform.localPosition.y, HasGetFlag.transform.localPosition.z);
            }
            else {
                HasGetFlag.transform.localPosition = new Vector3(0f, HasGetFlag.transform.localPosition.y, HasGetFlag.transform.localPosition.z);
            }
            HasGetFlag.SetActive(true);
        }
        
        UpdateRateUI();
	}

	private void UpdateRateUI() {
        if(!_canShowRate) {
            RateFlag.gameObject.SetActive(false);
            return;
        }
        // Past this check the bag is in the list, so Count is at least 1 and the division is never
        // by zero. With 4 bags: rate 0.25, height 79 × 0.25 + 12 = 31.75, cast to 31, and the
        // label reads 25.
        if (!_giftBagData.IsXiYou || !_manager.Manager.CanLotteryGiftBagIds.Contains(_giftBagData.Id)) {
            RateFlag.gameObject.SetActive(false);
            return;
        }
		if(_giftBagData.IsXiYou) {
            RateFlag.gameObject.SetActive(true);

			_value = 1f / _manager.Manager.CanLotteryGiftBagIds.Count;
            float st = _paramA * _value + _paramB;
            foreach (UI2DSprite s in WaterSprites)
            {
                s.height = (int)st;
            }
			RateLbl.text = ((int)(_value * 100)).ToString() + "%必中";
		}
	}
}
