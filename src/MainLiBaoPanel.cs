/*
 * Shows two gift-bag buttons whose icons come from the first reward card of the chosen bag. The
 * normal bag is picked at random by Common's rule. The big bag comes from server control: either a
 * configured gift bag, or a lottery whose entries are narrowed to cards the player lacks. The
 * click handlers rely on the state left by the last UpdateUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainLiBaoPanel : MonoBehaviour
{
    public GameObject LiBaoBtn;
    public UI2DSprite LiBaoSprite;

    public GameObject BigLiBaoBtn;
    public UI2DSprite BigLiBaoSprite;

    public Animator LiBaoAnim;

    public Animator DaLiBaoAnim;

    public GameObject Root;
    GiftBagData _normalGiftBagData;
    GiftBagData _bigGiftBagData;
    List<LotteryData> _lotteryData;

    List<GiftBagData> _randomBigGiftBagData;

    int _tempInt;

    /// <summary>
    /// Root is shown only when the gift-bag system is unlocked; the animations start either way.
    /// </summary>
    public void Init()
    {
        LiBaoAnim.enabled = true;
        LiBaoAnim.Play("LiBao_Fx");
        DaLiBaoAnim.enabled = true;
        DaLiBaoAnim.Play("LiBao_Fx");
        Root.SetActive(SystemUtil.IsUnlockSystem(SystemType.LiBaoSystem));
    }

    public void UpdateUI()
    {
        UpdateNormalGiftBagDisplay();
        UpdateBigGiftBagDisplay();
    }

    /// <summary>
    /// The card id is the x of the first reward item, cast to byte. A missing portrait falls back
    /// to a fixed Q_XiaoLongNv sprite, and the icon is sized natively before being halved.
    /// </summary>
    public void UpdateNormalGiftBagDisplay()
    {
        _normalGiftBagData = Common.RandomGiftBagByRule(GiftBagType.NormalGiftBag);
        byte cardId = (byte)(Common.GetRewardItemsByStr(_normalGiftBagData.Reward)[0].x);
        string modelName = DataManager.CharacterData.GetObject(cardId).ModelName;
        LiBaoSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_" + modelName);
        if (LiBaoSprite.sprite2D == null)
        {
            LiBaoSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_XiaoLongNv");
        }
        LiBaoSprite.MakePixelPerfect();
        LiBaoSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Resets both results first, so a call with no usable server data (e.g. GiftId 0) ends on the
    /// gift bag with id Common.NoControlBigGiftBagId.
    /// </summary>
    public void UpdateBigGiftBagDisplay()
    {
        _lotteryData = new List<LotteryData>();
        _bigGiftBagData = null;
        _tempInt = ProxyUser.Instance.RecServerControl != null ? ProxyUser.Instance.RecServerControl.GiftPack.GiftId : 0;
        if (ProxyUser.Instance.RecServerControl != null
            && ProxyUser.Instance.HasReqServerControl
            && _tempInt != 0)
        {
            
            _bigGiftBagData = DataManager.GiftBagData.GetObject(_tempInt, false);

            //找不到这个礼包,说明是服务器抽奖礼包
            if (_bigGiftBagData == null)
            {           
                // Reached only when the id is not a configured gift bag; the lottery data for that
                // id is then used instead.
                _lotteryData = DataManager.GetLotteryData(_tempInt);
            }
        }

        // Only entries whose LotteryId is 100 are collected. The pick prefers bags whose first
        // reward card is missing from the player's cards or held with a count of 0 or less. With
        // bags A (card 5) and B (card 7) and card 5 owned, B is chosen; if both are owned, either
        // may be.
        if (_lotteryData != null && _lotteryData.Count > 0)
        {
            //是服务器礼包
            _randomBigGiftBagData = new List<GiftBagData>();
            //挑出抽卡转盘子集
            for (int i = 0; i < _lotteryData.Count; i++)
            {
                if (_lotteryData[i].LotteryId == 100)
                {
                    GiftBagData bigGiftBagData = DataManager.GiftBagData.GetObject(_lotteryData[i].GiftBagId, true);
                    _randomBigGiftBagData.Add(bigGiftBagData);
                }
            }

            //挑选玩家不能拥有的角色
            List<GiftBagData> bigGiftBagValid = new List<GiftBagData>();
            for (int i = 0; i < _randomBigGiftBagData.Count; i++)
            {
                byte cardId = (byte)(Common.GetRewardItemsByStr(_randomBigGiftBagData[i].Reward)[0].x);
                if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardId) ||
                    ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId] <= 0)
                {
                    bigGiftBagValid.Add(_randomBigGiftBagData[i]);
                }
            }

            //有玩家不能拥有的角色时
            if (bigGiftBagValid != null && bigGiftBagValid.Count != 0)
            {
                _bigGiftBagData = bigGiftBagValid[Random.Range(0, bigGiftBagValid.Count)];
            }
            else
            {
                _bigGiftBagData = _randomBigGiftBagData[Random.Range(0, _randomBigGiftBagData.Count)];
            }
        }
        else if (_bigGiftBagData == null)
        {
            _bigGiftBagData = DataManager.GiftBagData.GetObject(Common.NoControlBigGiftBagId);
        }

        byte cardId1 = (byte)(Common.GetRewardItemsByStr(_bigGiftBagData.Reward)[0].x);
        string modelName1 = DataManager.CharacterData.GetObject(cardId1).ModelName;
        BigLiBaoSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_" + modelName1);
        if (BigLiBaoSprite.sprite2D == null)
        {
            BigLiBaoSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_XiaoLongNv");
        }
        BigLiBaoSprite.MakePixelPerfect();
        BigLiBaoSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Pops the bag shown now, then rolls a new one for the button.
    /// </summary>
    public void Invoke_NormalGift()
    {
        Common.PopNormalGift(_normalGiftBagData);
        UpdateNormalGiftBagDisplay();
    }

    /// <summary>
    /// In lottery mode the drawn-gift counts are looked up by the first entry's LotteryId, with a
    /// missing key or null list becoming empty; otherwise the buy dialog opens for the chosen bag's
    /// id.
    /// </summary>
    public void Invoke_BigGift()
    {
        if (_lotteryData != null && _lotteryData.Count > 0)
        {
            List<int> countList = new List<int>();
            if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryData[0].LotteryId))
            {
                countList = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryData[0].LotteryId];
                if (countList == null)
                {
                    countList = new List<int>();
                }
            }
            HudLottery hudLottery = HudManager.Instance.OpenHud(HudType.HudLottery, true, null, true) as HudLottery;
            hudLottery.SetData(_lotteryData, countList);
        }
        else
        {
            HudBuyGiftBag hudBuyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true, null, true) as HudBuyGiftBag;
            hudBuyGiftBag.SetData(_bigGiftBagData.Id);
        }
    }

    /// <summary>
    /// Both the refresh and the opening of the lottery HUD are done by ProxyUser.
    /// </summary>
    public void Invoke_WeaponLottery()
    {
        List<GiftBagData> lotteryData = ProxyUser.Instance.HandleRefreshWeaponLottery();
        ProxyUser.Instance.OpenHudLotteryByWeaponAndRefresh(lotteryData);

    }
}
