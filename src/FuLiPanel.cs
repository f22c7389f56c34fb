/*
 * Shows one welfare gift-bag entry with a random character head, or hides itself. UpdateUI
 * requires the LiBao system to be unlocked. It drops gifts banned for the current app channel, the
 * small-pay gift when small payments are off, and gifts whose bought flag in PlayerPrefs is
 * non-zero. It lets Common.ServerControlSomeGiftBags filter the rest, then picks one at random.
 * Invoke_Click opens the purchase HUD for that gift and rerolls.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class FuLiPanel : MonoBehaviour
{
    public UI2DSprite CharacterSprite;
    private List<int> _showGiftIds;
    private int _curGiftId;

    public void AddListener()
    {

    }

    public void ReleaseListener()
    {
        
    }

    void Start()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.LiBaoSystem))
        {
            gameObject.SetActive(false);
            return;
        }

        _showGiftIds = new List<int>();
        var banIds = new List<int>();
        var curChannel = CallJavaManager.Instance.GetTDAppChannel();
        if (Common.BanLiBaoByChannels.ContainsKey(curChannel) && Common.BanLiBaoByChannels[curChannel] != null)
        {
            banIds = Common.BanLiBaoByChannels[curChannel];
        }
        if (!ConfigManager.Instance.HasSmallPointPay && !banIds.Contains(Common.SmallPayGiftId))
        {
            banIds.Add(Common.SmallPayGiftId);
        }
        foreach (var giftId in Common.FuLiGiftIds)
        {
            if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.FU_LI_GIFT_BUY_FLAG + "_" + giftId) == 0
                && !banIds.Contains(giftId))
            {
                _showGiftIds.Add(giftId);
            }
        }
        Common.ServerControlSomeGiftBags(ref _showGiftIds);
        if (_showGiftIds.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        // Random.Range with int arguments excludes the maximum, so the index stays within 0 to
        // Count - 1.
        _curGiftId = _showGiftIds[UnityEngine.Random.Range(0, _showGiftIds.Count)];

        // The head comes from the model of a randomly chosen card's character.
        var modelId = DataManager.CharacterData.GetObject(DataManager.CardData.Objects[UnityEngine.Random.Range(0, DataManager.CardData.Objects.Count)].ID, true).ModelName;
        CharacterSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_" + modelId);
        // A missing head texture falls back to a fixed default sprite.
        if (CharacterSprite.sprite2D == null)
        {
            CharacterSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/Q_XiaoLongNv");
        }
        CharacterSprite.MakePixelPerfect();
    }


    public void Invoke_Click()
    {
        // Zero is the field's default, meaning UpdateUI has not yet picked a gift.
        if (_curGiftId == 0) return;
        var hudBuyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true) as HudBuyGiftBag;
        hudBuyGiftBag.SetData(_curGiftId);
        // Rerolling picks a new gift and head from the current candidates.
        UpdateUI();
    }
}
