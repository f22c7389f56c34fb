/*
 * Shows one day of a seven-day login reward list. Init stores the day's config and looks up the
 * reward item. SetData works out the day's claim state from the user's week login flag, and
 * UpdateUI draws the day label, reward icon, name, count, VIP bonus text and the claimed or
 * claimable look. The icon object is created on the first UpdateUI and reused after that.
 * OnGetReward reruns SetData so the row picks up the new flag, then plays the claim animation and
 * sound. Init has to run before SetData, since both later steps read _data and _rewardItemData.
 */
using System.Collections.Generic;
using Broadcast;

public class DailyAwardItem : UnityEngine.MonoBehaviour
{
    public UILabel DayIndexLbl;
    public UILabel VipTypeLbl;
    public UILabel VipAddValueLbl;

    public UILabel AwardName;
    public UILabel AwardNum;
    public UnityEngine.Transform ItemRoot;
    public UnityEngine.Animation GetAnimation;

    /// <summary>
    /// Icon for the reward, created on the first UpdateUI and kept for the life of this row.
    /// </summary>
    private NewItem _item;

    public UnityEngine.GameObject CanGetEffect;

    private WeekLoginAwardData _data;

    /// <summary>
    /// Claim state of this day; only SetData writes it, and UpdateUI reads it to choose the look.
    /// </summary>
    private GetSevenDayItemState _getSevenDayItemState;

    private NewItemData _rewardItemData;

    public WeekLoginAwardData Data { get { return _data; } }

    public List<UI2DSprite> Sprites;

    public GetSevenDayItemState GetSevenDayItemState { get { return _getSevenDayItemState; } }

    public void Init(WeekLoginAwardData data)
    {
        _data = data;
        // The item config is fetched once here; UpdateUI reads its Name on every redraw.
        _rewardItemData = DataManager.NewItemData.GetObject(_data.RewardId1, true);
    }
    public void SetData()
    {
        // WeekLoginRewardFlag counts the days already claimed, so flag + 1 is the next day.
        // Example: flag 2 makes day 3 CanGet, days 1 and 2 HasGet, and days 4 to 7 CanNotGet while
        // WeekLoginHasReward is false.
        if (_data.Dayth == ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1)
        {
            _getSevenDayItemState = GetSevenDayItemState.CanGet;
        }
        else if (_data.Dayth < ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1)
        {
            _getSevenDayItemState = GetSevenDayItemState.HasGet;
        }
        else if (!ProxyUser.Instance.RecLogin.UserInfo.WeekLoginHasReward && (_data.Dayth > ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1))
        {
            _getSevenDayItemState = GetSevenDayItemState.CanNotGet;
        }
        // A later day while WeekLoginHasReward is true matches no branch above, so the state keeps
        // whatever value the field already held.
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_item == null)
        {
            // The prefab is loaded through GameRunningData and instantiated only when no icon
            // exists yet, so repeated redraws do not stack icons.
            _item = (UnityEngine.GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Item", 0) as UnityEngine.GameObject) as UnityEngine.GameObject).GetComponent<NewItem>();
            _item.transform.parent = ItemRoot.transform;
            _item.transform.localScale = UnityEngine.Vector3.one;
            _item.transform.localPosition = UnityEngine.Vector3.zero;
            _item.m_alignment = AlignMentType.OnlyPic;
            _item.Init(_data.RewardId1, _data.RewardNum1);
            // The icon's collider is turned off so the icon does not take taps.
            _item.Collider2D.enabled = false;
        }
        // Builds the day label from the day number, converted to Chinese numerals by
        // Common.GetChineseNum.
        DayIndexLbl.text = "第" + Common.GetChineseNum(_data.Dayth) + "天";

        // A user without VIP is treated as silver here, so the silver bonus text applies to them
        // too; the other tiers map to themselves.
        VipType vipType = VipType.NoneVip;
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
        {
            vipType = VipType.SilverVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.SilverVip)
        {
            vipType = VipType.SilverVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.GoldVip)
        {
            vipType = VipType.GoldVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.DiamondVip)
        {
            vipType = VipType.DiamondVip;
        }

        VipTypeLbl.text = ((VipChineseType)vipType).ToString();
        // Both VIP labels are switched off here; the bonus text below is still written to
        // VipAddValueLbl.
        VipTypeLbl.gameObject.SetActive(false);
        VipAddValueLbl.gameObject.SetActive(false);

        VipAddValueLbl.text = string.Empty;
        // The bonus text comes from whichever of the two configured VIP tiers matches. AddRate
        // values are fractions shown as a percent, so 0.2 becomes 20%.
        if (vipType == _data.VIPType1)
        {
            if (_data.VIPRewardAddType1 == VIPRewardAddType.AddNum)
            {
                VipAddValueLbl.text = "额外加" + _data.VIPRewardAddValue1.ToString();
            }
            else if (_data.VIPRewardAddType1 == VIPRewardAddType.AddRate)
            {
                VipAddValueLbl.text = "额外加" + (_data.VIPRewardAddValue1 * 100).ToString() + "%";
            }
        }
        else if (vipType == _data.VIPType2)
        {
            if (_data.VIPRewardAddType2 == VIPRewardAddType.AddNum)
            {
                VipAddValueLbl.text = "额外加" + (_data.VIPRewardAddValue2).ToString();
            }
            else if (_data.VIPRewardAddType2 == VIPRewardAddType.AddRate)
            {
                VipAddValueLbl.text = "额外加" + (_data.VIPRewardAddValue2 * 100).ToString() + "%";
            }
        }
        else
        {
            VipTypeLbl.gameObject.SetActive(false);
            VipAddValueLbl.gameObject.SetActive(false);
        }

        AwardName.text = _rewardItemData.Name;
        AwardNum.text = "X" + _data.RewardNum1.ToString();


        // Claimed days are darkened: sprites and the icon go black, the VIP labels go grey at
        // 167/255, and GetAnimation's object is scaled to one so its claimed mark shows.
        if (_getSevenDayItemState == GetSevenDayItemState.HasGet)
        {
            GetAnimation.transform.localScale = UnityEngine.Vector3.one;
            CanGetEffect.gameObject.SetActive(false);
            SetSpritesColor(UnityEngine.Color.black);

            VipTypeLbl.color = new UnityEngine.Color(167.0f / 255.0f, 167.0f / 255.0f, 167.0f / 255.0f, 1.0f);
            VipAddValueLbl.color = new UnityEngine.Color(167.0f / 255.0f, 167.0f / 255.0f, 167.0f / 255.0f, 1.0f);
        }
        else
        {
            if (_getSevenDayItemState == GetSevenDayItemState.CanGet)
            {
                CanGetEffect.gameObject.SetActive(true);
            }
            else
            {
                CanGetEffect.gameObject.SetActive(false);
            }

            // Scaling to zero hides the animation object on unclaimed days; the glow effect shows
            // only on the day that can be claimed now.
            GetAnimation.transform.localScale = UnityEngine.Vector3.zero;
            SetSpritesColor(UnityEngine.Color.white);

            VipTypeLbl.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
            VipAddValueLbl.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Tints every non-null sprite in Sprites and, once it exists, the reward icon's own sprites.
    /// </summary>
    public void SetSpritesColor(UnityEngine.Color color)
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
            if (Sprites[i] != null)
            {
                Sprites[i].color = color;
            }
        }

        if (_item != null)
        {
            _item.SetSpritesColor(color);
        }
    }

    public void OnGetReward()
    {
        // SetData runs first so the state reflects the flag after the claim before the animation
        // plays.
        SetData();
        GetAnimation.Play();
        AudioManager.PlaySound(AudioManager.GetItemPath);
    }
}
