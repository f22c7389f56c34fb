/*
 * A tappable town pop-up whose type decides its daily award row and what follows a claim. NoGift
 * only grants the award, Lottery opens a lottery or a server-chosen gift bag, and GifgBag opens a
 * random normal gift bag. SetData works out from a date saved in PlayerPrefs whether today's claim
 * is still open, picks the follow-up data, then calls UpdateUI, which sets up the character head.
 * The first tap on a claimable item grants and records the claim; any other tap triggers a
 * character plot instead.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public enum TownPopAwardType
{
    NoGift,
    Lottery,
    GifgBag
}

public class TownPopAwardItem : MonoBehaviour
{
    public GameObject Root;
    public UI2DSprite ItemSprite;
    public UI2DSprite HeadSprite;
    List<LotteryData> _lotteryDatas;
    GiftBagData _giftBagData;
    NewItemData _firstItemData;
    public TownPopAwardType TownPopAwardType = TownPopAwardType.NoGift;
    public List<Sprite> MoodsSprite = new List<Sprite>();
    public BoxCollider2D BoxCollider2D;
    AwardData _awwardData;
    public List<PanelEffect> CloseItemEffect;
    /// <summary>
    /// PlayerPrefs key per type, such as TownPopAward_Lottery; its value is the last claim date as
    /// yyyy-MM-dd.
    /// </summary>
    string _playerPrefs;
    /// <summary>
    /// True until the first Invoke_Click; it decides between the claim path and the plot path.
    /// </summary>
    bool _touchFirstTime;
    bool _canGetByTime;
    public Animation HeadAnim;
    /// <summary>
    /// Card shown in the head; also published through CardID and used to build plot IDs.
    /// </summary>
    int _cardId;

    public int CardID;

    public void SetData()
    {
        BoxCollider2D.enabled = false;
        Root.SetActive(false);
        _touchFirstTime = true;
        _playerPrefs = "TownPopAward_" + TownPopAwardType.ToString();
        // A missing key falls back to Common.LongLongTime, which must parse as a date.
        string time = PlayerPrefsUtil.GetString(_playerPrefs, Common.LongLongTime);
        // Only the calendar day is compared: a claim saved earlier today blocks another, and any
        // other saved day allows one.
        if (System.DateTime.Parse(time).ToString("yyyy-MM-dd") != ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"))
        {
            _canGetByTime = true;
        }
        else
        {
            _canGetByTime = false;
        }
        _awwardData = GetAwardData(TownPopAwardType);
        _firstItemData = DataManager.NewItemData.GetObject(_awwardData.ItemID1);
        _giftBagData = null;
        _lotteryDatas = null;
        if (TownPopAwardType == TownPopAwardType.NoGift)
        {
            _giftBagData = null;
            _lotteryDatas = null;
        }
        else if (TownPopAwardType == TownPopAwardType.Lottery)
        {
            // With server control loaded and a nonzero gift id, that id is tried first as a gift
            // bag and, if no such bag exists, as a lottery id. Otherwise the NoControlBigGiftBagId
            // bag is used.
            if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl
                && ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
            {
                _giftBagData = DataManager.GiftBagData.GetObject(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
                if (_giftBagData == null)
                {
                    _lotteryDatas = DataManager.GetLotteryData(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
                }
            }
            else
            {
                _giftBagData = DataManager.GiftBagData.GetObject(Common.NoControlBigGiftBagId);
            }
        }
        else if (TownPopAwardType == TownPopAwardType.GifgBag)
        {
            _giftBagData = Common.RandomGiftBagByRule(GiftBagType.NormalGiftBag);
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        PlayHeadAnimation();
        // The head is set up even when the award row or its first item is missing; in that case
        // the item stays hidden.
        if (_awwardData == null || _firstItemData == null)
        {
            Root.SetActive(false);
            return;
        }
        Root.SetActive(true);
        // The item sprite is shown only for a first touch on a claimable day; otherwise Root is
        // hidden again.
        if (_touchFirstTime && _canGetByTime)
        {
            ItemSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Goods/" + _firstItemData.IconName);
        }
        else
        {
            Root.SetActive(false);
        }
        Root.GetComponent<DialogShine>().AutoPlay = true;
    }

    public void PlayHeadAnimation()
    {
        _cardId = 0;
        if (_giftBagData != null)
        {
            // A gift bag's head is the x of its first reward entry, cast to a card id.
            _cardId = (int)Common.GetRewardItemsByStr(_giftBagData.Reward)[0].x;
        }
        else if (_lotteryDatas != null && _lotteryDatas.Count > 0)
        {
            // For a lottery the head comes from a random SuperGiftBag instead, and card ids 102
            // and 138 are shown as 135.
            _cardId = (int)Common.GetRewardItemsByStr(Common.RandomGiftBagByRule(GiftBagType.SuperGiftBag).Reward)[0].x;
            if (_cardId == 102 || _cardId == 138)
            {
                _cardId = 135;
            }
        }
        else
        {
            // With neither, the head is a random card that is not level 4 and is not the first
            // reward of any normal, super, gold VIP or silver VIP gift bag. The list must end up
            // non-empty, since Random.Range(0, 0) returns 0 and indexing an empty list throws.
            List<int> noCardids = new List<int>();
            foreach (CardData cData in DataManager.CardData.Objects)
            {
                if (cData.Level != 4)
                {
                    noCardids.Add(cData.ID);
                }
            }
            List<GiftBagData> normalGiftBagDatas = DataManager.GetGiftBagData(GiftBagType.NormalGiftBag, true, false);
            foreach (GiftBagData gift in normalGiftBagDatas)
            {
                if (noCardids.Contains((int)Common.GetRewardItemsByStr(gift.Reward)[0].x))
                {
                    noCardids.Remove((int)Common.GetRewardItemsByStr(gift.Reward)[0].x);
                }
            }
            List<GiftBagData> superGiftBagDatas = DataManager.GetGiftBagData(GiftBagType.SuperGiftBag, true, false);
            foreach (GiftBagData gift in superGiftBagDatas)
            {
                if (noCardids.Contains((int)Common.GetRewardItemsByStr(gift.Reward)[0].x))
                {
                    noCardids.Remove((int)Common.GetRewardItemsByStr(gift.Reward)[0].x);
                }
            }
            List<GiftBagData> goldVIPGiftBagDatas = DataManager.GetGiftBagData(GiftBagType.BuyGoldVIP, true, false);
            foreach (GiftBagData gift in goldVIPGiftBagDatas)
            {
                if (noCardids.Contains((int)Common.GetRewardItemsByStr(gift.Reward)[0].x))
                {
                    noCardids.Remove((int)Common.GetRewardItemsByStr(gift.Reward)[0].x);
                }
            }
            List<GiftBagData> silverVIPGiftBagDatas = DataManager.GetGiftBagData(GiftBagType.BuySilverVIP, true, false);
            foreach (GiftBagData gift in silverVIPGiftBagDatas)
            {
                if (noCardids.Contains((int)Common.GetRewardItemsByStr(gift.Reward)[0].x))
                {
                    noCardids.Remove((int)Common.GetRewardItemsByStr(gift.Reward)[0].x);
                }
            }
            _cardId = noCardids[Random.Range(0, noCardids.Count)];
        }
        // Character rows are looked up with the card id cast to byte; a missing head sprite falls
        // back to Q_ChengYing.
        HeadSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_" + DataManager.CharacterData.GetObject((byte)_cardId).ModelName);
        if(HeadSprite.sprite2D == null)
        {
            HeadSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_ChengYing");
        }
        HeadSprite.MakePixelPerfect();
        // SetData disabled the collider and it is enabled only here, so taps work only once a head
        // exists.
        BoxCollider2D.enabled = true;
        CardID = _cardId;
        string resource = ResourceType.Animation + "/" + DataManager.CharacterData.GetObject((byte)_cardId).Q_HeadAnim;
        // An empty Q_HeadAnim leaves only the folder prefix, which is replaced by the Q_JueSe_02
        // clip.
        if (string.IsNullOrEmpty(resource) || resource == ResourceType.Animation + "/")
        {
            resource = ResourceType.Animation + "/Q_JueSe_02";
        }
        HeadAnim.clip = Resources.Load<AnimationClip>(resource);
        HeadAnim.AddClip(HeadAnim.clip, HeadAnim.clip.name);
        HeadAnim.gameObject.SetActive(true);
        HeadAnim.Play(HeadAnim.clip.name);
    }

    public void Invoke_Click()
    {
        if (_canGetByTime && _touchFirstTime)
        {
            // Item ids 1 to 3 are collected, skipping any id of 0; Dictionary.Add throws if two of
            // the nonzero ids match.
            Dictionary<int, int> getDatas = new Dictionary<int, int>();
            if (_awwardData != null)
            {
                if (_awwardData.ItemID1 != 0)
                {
                    getDatas.Add(_awwardData.ItemID1, _awwardData.ItemNum1);
                }
                if (_awwardData.ItemID2 != 0)
                {
                    getDatas.Add(_awwardData.ItemID2, _awwardData.ItemNum2);
                }
                if (_awwardData.ItemID3 != 0)
                {
                    getDatas.Add(_awwardData.ItemID3, _awwardData.ItemNum3);
                }
                ProxyUser.Instance.ReqAddItems(ref getDatas);
            }

            if (_lotteryDatas != null)
            {
                List<int> drawLotteryIds = new List<int>();
                // Entries already drawn for the first lottery row's LotteryId are passed on; a
                // missing key or a null list becomes an empty list.
                if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryDatas[0].LotteryId))
                {
                    drawLotteryIds = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryDatas[0].LotteryId];
                    if (drawLotteryIds == null)
                    {
                        drawLotteryIds = new List<int>();
                    }
                }
                HudLottery hud = HudManager.Instance.OpenHud(HudType.HudLottery, true) as HudLottery;
                hud.SetData(_lotteryDatas, drawLotteryIds, false);
            }
            else if (_giftBagData != null)
            {
                HudBuyGiftBag hud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true) as HudBuyGiftBag;
                hud.SetData(_giftBagData.Id, true, true);
            }
            // Saving today's date makes the next SetData on the same server day find the claim
            // taken.
            PlayerPrefsUtil.SetString(_playerPrefs, ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"));
        }
        else
        {
            // Builds a plot id from 9, the card id and a roll of 1 to 3: card 135 with roll 2
            // gives 91352.
            string strQ = "9" + _cardId.ToString() + Random.Range(1, 4);
            Debug.LogError("触发Q人物剧情ID：" + strQ);
            PlotManager.Instance.TriggerPlot(int.Parse(strQ), null);
        }
        // This is checked before _touchFirstTime is cleared below, so it matches the branch taken
        // above. A claim plays the close effects, and the first effect hides Root in its callback;
        // otherwise Root hides at once.
        if (_touchFirstTime && _canGetByTime)
        {
            for (int i = 0; i < CloseItemEffect.Count; i++)
            {
                if (i == 0)
                {
                    CloseItemEffect[i].Do(0f, false, DoCloseCallback);
                }
                else
                {
                    CloseItemEffect[i].Do();
                }
            }
        }
        else
        {
            Root.SetActive(false);
        }
        _touchFirstTime = false;
    }

    void DoCloseCallback()
    {
        Root.SetActive(false);
    }
    
    public AwardData GetAwardData(TownPopAwardType type)
    {
        int id = 0;
        if (type == TownPopAwardType.NoGift)
        {
            // Maps type to award row: NoGift 160, Lottery 161, GifgBag 162; any other value asks
            // for id 0.
            id = 160;
        }
        else if (type == TownPopAwardType.Lottery)
        {
            id = 161;
        }
        else if (type == TownPopAwardType.GifgBag)
        {
            id = 162;
        }
        return DataManager.AwardData.GetObject(id);
    }
}
