/*
 * Shows one prize pool inside HudLottery: up to two reward items, a level sprite, rate info, a
 * trial button and a light frame that the manager flashes. TriggerLight starts a countdown that
 * Update finishes by optionally dimming the frame and calling the given callback once. HudLottery
 * uses this to pass its spinning highlight from panel to panel. SetData works out which hero,
 * wugong or weapon the trial button would load, and Invoke_Use stores them in ConfigManager before
 * loading the test scene.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class LotteryItemsPanel : MonoBehaviour
{
    /// <summary>
    /// The pool shown; set by SetData and read by HudLottery to match the draw target.
    /// </summary>
    private GiftBagData _data;
    // 是否已经获取
    private bool _hasGet;

    public UI2DSprite LevelSprite;
    public LotteryLightPanel NoXiYouBac;
    public LotteryLightPanel XiYouBac;
    public WeaponQualityItem MaxQualityItem;
    public LotteryRatePanel LotteryRatePanel;

    /// <summary>
    /// Two reward item views, built once in Init and reused; unused ones are hidden.
    /// </summary>
    private List<LotteryRewardItem> _allItems;
    private List<Vector2> _rewards;

    public GameObject TestHeroBtn;

    private HudLottery _manager;
    public Transform Root;

    /// <summary>
    /// Comes from HudLottery as !IsWeapon and is passed on to LotteryRatePanel.
    /// </summary>
    private bool _canShowRate;

    /// <summary>
    /// Trial targets found in SetData; if all three are null, Invoke_Use does nothing.
    /// </summary>
    private CardData _cardData;
    private WuGongData _wuGongData;
    private FashionData _fashionData;

    /// <summary>
    /// Render depth handed to the reward items.
    /// </summary>
    private int _depth;

    public GiftBagData Data
    {
        get { return _data; }
    }

    public HudLottery Manager
    {
        get { return _manager; }
    }

    // 初始化
    public void Init(HudLottery manager)
    {
        _manager = manager;

        // Hidden until SetData decides visibility from the drawn state.
        TestHeroBtn.SetActive(false);

        InitTriggerLight();

        if (_allItems == null || _allItems.Count == 0)
        {
            _allItems = new List<LotteryRewardItem>();
            for (int i = 0; i < 2; ++i)
            {
                LotteryRewardItem item = ((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/" + "HudLottery/LotteryRewardItem"))).GetComponent<LotteryRewardItem>();
                item.transform.parent = Root;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                _allItems.Add(item);
            }
        }
    }

    // 设置数据
    public void SetData(GiftBagData data, bool hasGet = false, bool canShowRate = true, int depth = 47)
    {
        _depth = depth;
        _canShowRate = canShowRate;

        _data = data;
        _hasGet = hasGet;

        // Reward entries hold the item id in x and the count in y.
        _rewards = Common.GetRewardItemsByStr(_data.Reward);

        if (_data.IsXiYou)
        {
            XiYouBac.gameObject.SetActive(true);
            NoXiYouBac.gameObject.SetActive(false);
            TestHeroBtn.transform.localPosition = new Vector3(-65.0f, -110.0f, 0.0f);
            // The golden quality marker is set only for XiYou pools.
            MaxQualityItem.UpdateUI(QUALITY_EMUM.QUALITY_GOLDEN);
        }
        else
        {
            XiYouBac.gameObject.SetActive(false);
            NoXiYouBac.gameObject.SetActive(true);
            TestHeroBtn.transform.localPosition = new Vector3(-45.0f, -110.0f, 0.0f);
        }

        ItemType tempType = ItemType.None;
        // Cleared first so targets from a previous pool do not carry over; a later reward of the
        // same kind overwrites an earlier one.
        _cardData = null;
        _wuGongData = null;
        _fashionData = null;
        for (int i = 0; i < _rewards.Count; ++i)
        {
            tempType = Common.GetItemType((int)_rewards[i].x);
            if (tempType == ItemType.CharacterFlagment)
            {
                _cardData = DataManager.CardData.GetObject((int)_rewards[i].x);
            }
            else if (tempType == ItemType.KungFuFlagmemt)
            {
                // 如果不是自动解锁招式的礼包则不显示试用
                if (_data == null || _data.AutoUnlockWuGong == 0)
                {
                    _wuGongData = null;
                }
                else
                {
                    _wuGongData = DataManager.GetMinWuGongDataByItemId((int)_rewards[i].x);
                }
            }
            else if (tempType == ItemType.Weapon)
            {
                // For a weapon, the trial hero is the character that owns the weapon fashion.
                _fashionData = DataManager.GetFashionDataByItemId((int)_rewards[i].x);
                _cardData = DataManager.CardData.GetObject((int)_fashionData.CharacterId);
            }
        }

        UpdateUI();
    }

    // 更新界面表现
    public void UpdateUI()
    {
        for (int i = 0; i < _allItems.Count; ++i)
        {
            if (i < _rewards.Count)
            {
                NewItemData temp = DataManager.NewItemData.GetObject((int)_rewards[i].x);

                _allItems[i].SetData(temp, _depth);
                // Items stack vertically 150 apart: the first at y -150, the second at 0.
                _allItems[i].transform.localPosition = new Vector3(0, 150 * (i - 1), 0);

                _allItems[i].gameObject.SetActive(true);
            }
            else
            {
                _allItems[i].gameObject.SetActive(false);
            }
        }

        // LevelSprite shows only when the manager's first pool has a non-zero ShowLevel.
        if (_manager.Datas == null || _manager.Datas.Count == 0)
        {
            LevelSprite.gameObject.SetActive(false);
        }
        else
        {
            if (_manager.Datas[0].ShowLevel == 0)
            {
                LevelSprite.gameObject.SetActive(false);
            }
            else
            {
                LevelSprite.gameObject.SetActive(true);
                LevelSprite.sprite2D = Common.LoadCardLevelSprite(_data.Level);
                LevelSprite.MakePixelPerfect();
            }
        }

        LotteryRatePanel.Init(_data, this, _canShowRate);
        LotteryRatePanel.UpdateUI();

        UpdateHasGetDisplay();
    }

    // 更新已经获取表现
    public void UpdateHasGetDisplay()
    {
        // The trial button is hidden for pools already drawn.
        if (_hasGet)
        {
            TestHeroBtn.SetActive(false);
        }
        else
        {
            TestHeroBtn.SetActive(true);
        }
    }

    public void Return()
    {
        foreach (var tempItem in _allItems)
        {
            tempItem.Return();
        }
    }

    private void Update()
    {
        // Runs one light step: after _triggerLightTime seconds the frame is dimmed if requested
        // and the callback runs.
        if (_triggerLight)
        {
            _triggerLightTiming += Time.deltaTime;
            if (_triggerLightTiming >= _triggerLightTime)
            {
                _triggerLight = false;

                if (_overResetLight)
                {
                    if (_data.IsXiYou)
                    {
                        XiYouBac.SetLightDisplay(false);
                    }
                    else
                    {
                        NoXiYouBac.SetLightDisplay(false);
                    }
                }

                if (_triggerCallback != null)
                {
                    _triggerCallback();
                    // Cleared so the step does not fire again.
                    _triggerCallback = null;
                }
            }
        }
    }

    private bool _triggerLight = false;
    private float _triggerLightTiming = 0;
    private float _triggerLightTime = 0;
    private Callback _triggerCallback;
    /// <summary>
    /// False for the step where the draw stops, which leaves the winning panel lit.
    /// </summary>
    private bool _overResetLight;

    // 触发闪光初始化
    public void InitTriggerLight()
    {
        _triggerLight = false;
    }

    // 触发闪光
    public void TriggerLight(float time, Callback callback, bool overResetLight = true)
    {
        _triggerLightTime = time;
        // Restarting resets the timer and replaces any pending callback.
        _triggerLightTiming = 0;

        _overResetLight = overResetLight;

        if (_data.IsXiYou)
        {
            XiYouBac.SetLightDisplay(true);
        }
        else
        {
            NoXiYouBac.SetLightDisplay(true);
        }
        _triggerLight = true;
        _triggerCallback = callback;
    }

    // 设置颜色表现
    public void SetColor(Color color)
    {
        for (int i = 0; i < _allItems.Count; ++i)
        {
            _allItems[i].SetColor(color);
        }
    }

    public void SetOverDisplay(bool over)
    {
        for (int i = 0; i < _allItems.Count; ++i)
        {
            _allItems[i].SetOverDisplay(over);
        }

        // Drawn pools tint the level sprite black.
        if (over)
        {
            LevelSprite.color = new Color(0, 0, 0, 1);
        }
        else
        {
            LevelSprite.color = new Color(1, 1, 1, 1);
        }

        MaxQualityItem.SetOverDisplay(over);
    }

    // 关闭界面回调
    public void OnCloseHud()
    {
        if (_allItems != null)
        {
            for (int i = 0; i < _allItems.Count; ++i)
            {
                if (_allItems[i] != null)
                {
                    _allItems[i].OnCloseHud();
                }
            }
        }
    }

    /// <summary>
    /// Horizontal gap used by HudLottery's layout; XiYou pools take more room.
    /// </summary>
    public float AddPos()
    {
        if (_data.IsXiYou)
        {
            return 162.0f;
        }
        else
        {
            return 138.0f;
        }
    }

    public void Invoke_Use()
    {
        // No trial during a draw or a refresh purchase.
        if (_manager.IsBuying)
        {
            return;
        }

        if (_manager.Refreshing)
        {
            return;
        }

        if (_cardData == null && _wuGongData == null && _fashionData == null)
        {
            return;
        }

        if (_cardData != null)
        {
            // In weapon mode the hero comes from the weapon fashion when there is one.
            if (_manager.IsWeapon)
            {
                if (_fashionData != null)
                {
                    ConfigManager.Instance.TestCharacterId = _fashionData.CharacterId;
                }
                else
                {
                    ConfigManager.Instance.TestCharacterId = (byte)_cardData.ID;
                }
            }
            else
            {
                ConfigManager.Instance.TestCharacterId = (byte)_cardData.ID;
            }
        }

        if (_wuGongData != null)
        {
            ConfigManager.Instance.TestGiftBagWuGongId = _wuGongData.Id + 3;
        }

        // With a weapon reward, that weapon is tested; otherwise the player's current weapon and
        // skin for the hero are used.
        if (_fashionData != null)
        {
            ConfigManager.Instance.TestWeaponId = _fashionData.Id;
        }
        else if (_cardData != null)
        {
            ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId((byte)_cardData.ID, ItemType.Weapon);
            ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId((byte)_cardData.ID, ItemType.Skin);
        }

        // Prepares a single test fight and loads the test scene with the chosen hero.
        GameRunningData.Instance.BattleToMainHud = HudType.None;
        ConfigManager.Instance.TestLevel = -2;
        ProxyRoom.Instance.RoomState = null;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);

        // 统计试用的信息
        if (_cardData != null)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse);
        }
    }
}
