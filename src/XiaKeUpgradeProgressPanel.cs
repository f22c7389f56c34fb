/*
 * Shows a card's fragment progress toward its next star, a preview card, and whether the button
 * recruits or upgrades. SetData stores the card and runs UpdateUI, which also caches the fragment
 * counts that Invoke_Upgrade later compares. Invoke_Upgrade then reports full stars, offers a gift
 * bag or a fragment source hud when fragments are short, or requests the star upgrade.
 */
using UnityEngine;

public class XiaKeUpgradeProgressPanel : MonoBehaviour
{
    public RedPoint RedPoint;
    public Card DisplayCard;
    public Transform CardPos;
    public UILabel CurMaxSuiPianLbl;
    public UI2DSprite SuiPianProgressSprite;
    public GameObject UpgradeStarFlag;
    public GameObject ZhaoMuFlag;

    public UI2DSprite UpgradeBtn;
    private bool _fullStar = false;
    private int _needSuiPian;
    public int NeedSuiPian { get { return _needSuiPian; } }
    private int _curSuiPian;
    public int CurSuiPian {get{return _curSuiPian;} }
    private CardInfo _selectCardInfo;
    private CardData _selectCardData;

    public void SetData(CardInfo cardInfo, CardData cardData)
    {
        _selectCardInfo = cardInfo;
        _selectCardData = cardData;

        UpdateUI();
    }

    public void UpdateUI()
    {
        RedPointManager.Instance.SetRedPoint(this.RedPoint,RedPointType.侠客_升星,_selectCardInfo.CardId);
		//计算碎片数量
		_curSuiPian = Common.GetItemNumber(_selectCardInfo.CardId);
		// CardFragMentNum lists one fragment cost per star step, indexed by CardStar. With
		// "10;20;40", CardStar 1 needs 20, and CardStar 3 or more counts as full star with a need
		// of 0.
		int[] _needNum = Util.GetIntArrayFromString(_selectCardData.CardFragMentNum, ';');
		_needSuiPian = 0;
		bool _fullStar = false;
		if(_selectCardInfo.CardStar >= _needNum.Length)
        {
            _fullStar = true;
		}
		else
		{
			_needSuiPian = _needNum[_selectCardInfo.CardStar];
		}




		CurMaxSuiPianLbl.text = _curSuiPian.ToString()+"/"+_needSuiPian.ToString();

			
        //如果0/0
        if(_needSuiPian == 0)
        {
            // A need of 0, as at full star, shows a full bar.
            SuiPianProgressSprite.fillAmount = 1;
        }
        else
        {
            SuiPianProgressSprite.fillAmount = (float)_curSuiPian / (float)_needSuiPian;
        }

        // The fill is capped at 1: holding 30 against a need of 20 gives 1.5, which is shown as
        // full.
        if (SuiPianProgressSprite.fillAmount >1 )
        {
            SuiPianProgressSprite.fillAmount = 1;
        }


        // Star 0 means the card is not yet recruited, so the recruit flag is shown.
        if (_selectCardInfo.CardStar < 1)
        {
            //招募
            ZhaoMuFlag.SetActive(true);
            UpgradeStarFlag.SetActive(false);
        }
        else
        {
            ZhaoMuFlag.SetActive(false);
            UpgradeStarFlag.SetActive(true);
        }

		// The preview card is created once and reused. Each update re-initialises it and hides its
		// level sprite, its stars and its collider, so it cannot be clicked.
		if(DisplayCard == null)
		{

			DisplayCard = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Card")) as GameObject).GetComponent<Card>();
			DisplayCard.transform.parent = CardPos.transform;
			DisplayCard.transform.localPosition = Vector3.zero;
			DisplayCard.transform.localScale = new Vector3(1.35f,1.35f,1.35f);

		}
		DisplayCard.Init(DataManager.CharacterData.GetObject( _selectCardInfo.CardId),_selectCardInfo.CardStar, 0);
		DisplayCard.CardLevelSprite.gameObject.SetActive(false);

		DisplayCard.BoxCollider2d.enabled = false;
		foreach(GameObject star in DisplayCard.m_stars)
		{
			star.SetActive(false);
		}

    }
    #region InvokeMethod
    public void Invoke_Upgrade()
    {
        // 如果圆满，返回
        int[] _needNum = Util.GetIntArrayFromString(_selectCardData.CardFragMentNum, ';');
        // The full-star check compares the owned star count from Cards with the number of fragment
        // costs.
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_selectCardData.ID) && ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_selectCardData.ID] >= _needNum.Length)
        {
            HudTips.Instance.PlayTip("当前已经满星",1);
            return;
        }

        // Relies on the counts cached by the last UpdateUI.
        if (CurSuiPian < NeedSuiPian)
        {
            // Only for an unowned card: if its gift bag belongs to a VIP tier above the player's
            // (gold or diamond for a non-VIP, diamond for a gold VIP), the click ends with nothing
            // opened. Otherwise an available gift bag hud opens in place of the source hud.
            if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_selectCardData.ID) || ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_selectCardData.ID] <= 0)
            {
                int giftId = Common.GetPopGiftId((byte)_selectCardData.ID);
                //判断礼包是否需要弹出，如果没有，则跳过礼包弹窗
                if (giftId != 0)
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.VipType <= VipType.NoneVip)
                    {
                        if (DataManager.GiftBagData.GetObject(giftId).GiftBagType == GiftBagType.BuyGoldVIP || DataManager.GiftBagData.GetObject(giftId).GiftBagType == GiftBagType.BuyDiamondVIP)
                        {
                            return;
                        }
                    }
                    else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.GoldVip)
                    {
                        if (DataManager.GiftBagData.GetObject(giftId).GiftBagType == GiftBagType.BuyDiamondVIP)
                        {
                            return;
                        }
                    }
                }

                //弹出礼包弹窗
                if (giftId != 0)
                {
                    HudBuyGiftBag hudBuyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
                    if (hudBuyGiftBag != null)
                    {
                        hudBuyGiftBag.SetData(giftId,false,true);
                        return;
                    }
                }
            }

            // Otherwise opens the hud showing where fragments come from, passing the needed count
            // and HudXiaKe.
            Common.OpenItemPathHud(_selectCardData.ID, NeedSuiPian, HudType.HudXiaKe);
        }
        else
        {
            ProxyUser.Instance.ReqCardUpgradeStar((byte)_selectCardData.ID,false,true);
        }
    }
    #endregion
}
