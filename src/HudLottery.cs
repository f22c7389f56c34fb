/*
 * Drives a lottery panel that shows up to five prize pools, spins a highlight across them and buys
 * the rewards of the pool it lands on. Opening happens in two steps: Init shows a wait panel, and
 * Update calls ReallyInit after 0.2 s, so SetData must have supplied the pools by then. A draw
 * runs Invoke_Lottery, then TriggerLightAnim, then the JumpToNext/JumpComplete chain timed by each
 * LotteryItemsPanel's light, then JumpOver and TriggerJumpOver. The exchange that TriggerJumpOver
 * sends is confirmed by the OnBuySuccess broadcast, and recording the drawn pool returns through
 * OnRecordDrawGiftSuccess to rebuild the display. In weapon mode a paid refresh clears the drawn
 * records and reopens the panel with new pools.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HudLottery : HudBase {

    public GameObject PanelRoot;
    public GameObject LotteryLight;
    public GameObject LotteryBtn;
    public Transform ItemPanelRoot;
    public UILabel TitleLbl;
    public GameObject NoWeaponDescript;
    public GameObject WeaponDescript;
    public GameObject RefreshBtn;
    public UILabel RefreshCostLbl;

    /// <summary>
    /// Gold price of a manual refresh, looked up in ReallySetData from the weapon flag and the
    /// number of pools already drawn.
    /// </summary>
    private int _refreshCost = 0;
    /// <summary>
    /// Count of shown pools whose id is in the drawn list; ReallySetData recounts it from zero each
    /// time.
    /// </summary>
    private int _hasLotteryCount = 0;

    private List<LotteryData> _datas;
    // 已经抽过奖的奖池id集合
    private List<int> _hasGiftBagIds;

    /// <summary>
    /// The five pool panels, created once in ReallyInit and reused; panels beyond the number of
    /// pools are hidden but stay in the list.
    /// </summary>
    private List<LotteryItemsPanel> _items;
    /// <summary>
    /// Pools from _datas not yet drawn; the draw target is picked from here, and an empty list
    /// hides the draw button.
    /// </summary>
    private List<int> _canLotteryGiftBagIds;

    /// <summary>
    /// Set when a draw's exchange request is sent and cleared in OnBuySuccess; it filters the
    /// shared exchange-success broadcast and blocks a second Invoke_Lottery meanwhile.
    /// </summary>
    private bool _buying = false;
    /// <summary>
    /// Set while gold is being bought for a refresh, so OnBuyByRmbSuccess does not start a draw and
    /// item trials stay blocked.
    /// </summary>
    private bool _refreshing = false;

    // 每次抽卡只允许一次
    private bool _isBuying = false;

    /// <summary>
    /// Buy record of the first undrawn pool, taken in Invoke_Lottery; its GoldCost is both the
    /// affordability check and the gold paid in TriggerJumpOver.
    /// </summary>
    private BuyData _buyData;

    private bool _loaded = false;
    /// <summary>
    /// Seconds since Init; Update runs ReallyInit once this reaches 0.2 while _loaded is false.
    /// </summary>
    private float _loadedTiming = 0;

    public GameObject RuleInstruction;
    public GameObject RuleInstruction_Weapon;

    private bool _isWeapon = false;

    /// <summary>
    /// Scratch flag overwritten for each pool in ReallySetData.
    /// </summary>
    private bool _bagDrawn = false;

    /// <summary>
    /// Gift bag id the spinning highlight must stop on, chosen at random in TriggerLightAnim.
    /// </summary>
    private int _fightGiftBagId = 0;
    /// <summary>
    /// Random minimum spin of 2 to 3 seconds; the highlight may stop on the target only after
    /// _lotteryTiming reaches it.
    /// </summary>
    private float _minLotteryTime = 0;
    private int _curRountCount = 0;

    /// <summary>
    /// Count granted instead of a reward's listed count when the player already owns a card with
    /// that reward's id.
    /// </summary>
    public int _commonNum = 30;

    public List<LotteryData> Datas
    {
        get { return _datas; }
    }

    public List<int> CanLotteryGiftBagIds
    {
        get { return _canLotteryGiftBagIds; }
    }

    public bool Refreshing
    {
        get { return _refreshing; }
    }

    public bool IsBuying
    {
        get { return _isBuying; }
    }

    public bool Loaded
    {
        get { return _loaded; }
    }

    public bool IsWeapon
    {
        get { return _isWeapon; }
    }

    public override void Init()
    {
        base.Init();

        // Because _loaded is cleared just above, the else branch runs and the real setup waits for
        // Update.
        _loaded = false;
        _buying = false;
        _isBuying = false;

        if (_loaded)
        {
            ReallyInit();
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
            _loadedTiming = 0;

            PanelRoot.gameObject.SetActive(false);
        }

        RuleInstruction.SetActive(false);
        RuleInstruction_Weapon.SetActive(false);

        _refreshing = false;
    }

    // 真正的初始化
    public void ReallyInit(bool overRefresh = false)
    {
        // ReallyInit(true) comes from OnClearRecordDrawGiftSuccess, where the common layer was
        // already handled when the panel first opened.
        if (!overRefresh)
        {
            // 隐藏主界面的常驻层级，否则弹窗后界面会置灰
            if (HudMain.Instance.SetNoNestCommonPanelDisplay(false))
            {
                // Remembered so that closing or ending this HUD shows the layer again only if this
                // HUD hid it.
                HudMain.Instance.HandCloseNoNestCommon = true;
            }
        }
        
        PanelRoot.gameObject.SetActive(true);

        // Panels are built once per HUD instance; later calls reuse them.
        if (_items == null || _items.Count == 0)
        {
            _items = new List<LotteryItemsPanel>();
            for (int i = 0; i < 5; ++i)
            {
                LotteryItemsPanel item = ((GameObject)Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/" + HudType + "/" + "LotteryItemsPanel"))).GetComponent<LotteryItemsPanel>();
                item.transform.parent = ItemPanelRoot;
                item.transform.localScale = Vector3.one;

                item.Init(this);

                _items.Add(item);
            }
        }

        // Drops a pending purchase step from a draw that landed before this re-initialisation.
        CancelInvoke("TriggerJumpOver");
        InitLightAnim();

        _loaded = true;

        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false, null);
        // Uses the lists stored by SetData; _datas must be non-null here or the loop throws.
        ReallySetData(_datas, _hasGiftBagIds);

        // Starts the idle highlight: with only-running set, each step lasts 1 s and JumpToNext
        // never stops, so the chain cycles until a draw takes it over.
        _triggerLightAnimOnlyRunning = true;
        _lotteryRunningTime = 1.0f;
        TriggerLightAnim();
    }

    // 添加消息监听
    public override void AddListener()
    {
        base.AddListener();

        // OnBuySuccess acts only while _buying is set, so exchange successes outside a draw are
        // ignored.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CLEAR_RECORD_DRAWGIFT_SUCCESS.ToString(), OnClearRecordDrawGiftSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyByRmbSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_WPON_LOTTERY.ToString(), OnRefreshWponLottery);
    }

    // 关闭消息监听
    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLEAR_RECORD_DRAWGIFT_SUCCESS.ToString(), OnClearRecordDrawGiftSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyByRmbSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_WPON_LOTTERY.ToString(), OnRefreshWponLottery);
    }

    // 初始化数据
    public void SetData(List<LotteryData> datas, List<int> hasGiftBagIds, bool isWeapon = false)
    {
        // Only stores the inputs; the display is built later by ReallySetData through ReallyInit.
        _isWeapon = isWeapon;

        _datas = datas;
        _hasGiftBagIds = hasGiftBagIds;
    }

    // 真正设置数据
    public void ReallySetData(List<LotteryData> datas, List<int> hasGiftBagIds)
    {
        _datas = datas;
        _hasGiftBagIds = hasGiftBagIds;

        _hasLotteryCount = 0;
        // Rebuilt from scratch each time; for example, pools 11, 12 and 13 with 12 drawn give [11,
        // 13].
        _canLotteryGiftBagIds = new List<int>();
        for (int i = 0; i < _datas.Count; ++i)
        {
            // 所有不存在已经抽取的奖池id的奖池id即为可以抽取的奖池id
            if (!_hasGiftBagIds.Contains(_datas[i].GiftBagId))
            {
                _canLotteryGiftBagIds.Add(_datas[i].GiftBagId);
            }
        }

        // 设置每一项奖池的数据和位置，并统计已经抽取的数量
        int itemCount = 0;
        // Shown pools are laid out left to right. The first sits at x 0, and each later one is
        // moved by its own AddPos: 162 for a XiYou pool, 138 otherwise. Normal, XiYou, normal
        // gives 0, 162 and 300.
        float xPos = 0.0f;
        for (int i = 0; i < _items.Count; ++i)
        {
            if (i < _datas.Count)
            {
                _bagDrawn = _hasGiftBagIds.Contains(_datas[i].GiftBagId);
                if (_bagDrawn)
                {
                    _hasLotteryCount++;
                }

                // Render depth grows with position, from 47 for the first panel to 51 for the
                // fifth; !_isWeapon decides whether rates may be shown.
                _items[i].SetData(DataManager.GiftBagData.GetObject(_datas[i].GiftBagId), _hasGiftBagIds.Contains(_datas[i].GiftBagId), !_isWeapon, 47 + i);
                _items[i].gameObject.SetActive(true);

                // 除第一项外每项都处理偏移
                if (itemCount != 0)
                {
                    xPos += _items[i].AddPos();
                }

                _items[i].transform.localPosition = new Vector3(xPos, 0.0f, 0.0f);

                itemCount++;
            }
            else
            {
                _items[i].gameObject.SetActive(false);
            }
        }

        // Computed after the drawn count above is final.
        _refreshCost = LotteryUtil.Instance.GetRefreshCost(_isWeapon, _hasLotteryCount);
        UpdateUI();
    }

    private void Update()
    {
        // The timer keeps running after loading; only the _loaded check prevents repeated
        // initialisation.
        _loadedTiming += Time.deltaTime;
        if (_loadedTiming >= 0.2f && !_loaded)
        {
            ReallyInit();
        }

        // Advances _lotteryTiming while a draw spins.
        LightAnimLogic();
    }

    // 更新界面表现
    public void UpdateUI()
    {
        UpdateBtnDisplay();

        if (_datas != null && _datas.Count > 0)
        {
            // The title comes from the first pool entry.
            TitleLbl.text = _datas[0].Title;
        }

        for (int i = 0; i < _items.Count; ++i)
        {
            if (_items[i] != null && _items[i].Data != null)
            {
                UpdateItemColor(_items[i].Data.Id);
            }
        }

        if (_isWeapon)
        {
            NoWeaponDescript.SetActive(false);
            WeaponDescript.SetActive(true);
        }
        else
        {
            NoWeaponDescript.SetActive(true);
            WeaponDescript.SetActive(false);
        }

        UpdateRefreshCostDisplay();
    }

    // 更新按钮表现
    public void UpdateBtnDisplay()
    {
        // 如果可以抽取的奖池已经为空，则隐藏抽卡按钮
        if (_canLotteryGiftBagIds == null || _canLotteryGiftBagIds.Count == 0)
        {
            // With no undrawn pools there is nothing to draw, and Invoke_Lottery reads the first
            // entry of this list.
            LotteryBtn.SetActive(false);
        }
        else
        {
            LotteryBtn.SetActive(true);
        }

        // Shows the refresh button again after TriggerLightAnim hid it during a draw.
        RefreshBtn.SetActive(true);
    }

    // 更新每一项奖池的颜色表现
    public void UpdateItemColor(int giftId)
    {
        // Finds the first panel whose pool id matches; an unknown id leaves all panels unchanged.
        LotteryItemsPanel tempItem = null;
        for (int i = 0; i < _items.Count; ++i)
        {
            if (_items[i].Data.Id == giftId)
            {
                tempItem = _items[i];
                break;
            }
        }

        if (tempItem == null)
        {
            return;
        }

        // Undrawn pools are shown normally and drawn ones in the darkened over state; hidden
        // panels are skipped.
        if (_canLotteryGiftBagIds.Contains(giftId))
        {
            if (tempItem.gameObject.activeSelf)
            {
                tempItem.SetOverDisplay(false);
            }
        }
        else
        {
            if (tempItem.gameObject.activeSelf)
            {
                tempItem.SetOverDisplay(true);
            }
        }
    }

    // 关闭按钮触发回调
    public override void Invoke_Close()
    {
        // Closing is refused while a draw is in progress, from the start of the spin until
        // OnBuySuccess.
        if (_isBuying)
        {
            return;
        }

        if (_items != null)
        {
            for (int i = 0; i < _items.Count; ++i)
            {
                if (_items[i] != null)
                {
                    _items[i].OnCloseHud();
                }
            }
        }

        base.Invoke_Close();

        foreach (var tempItem in _items)
        {
            // Each pool panel releases its reward items.
            tempItem.Return();
        }

        // A purchase step still queued by JumpOver would otherwise run after the HUD closed.
        CancelInvoke("TriggerJumpOver");
        base.Invoke_Close();

        // Shows the main common layer again only if ReallyInit hid it.
        if (HudMain.Instance.HandCloseNoNestCommon)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }
    }

    public override void End()
    {
        base.End();

        // Same restore as in Invoke_Close, for when the HUD is ended another way.
        if (HudMain.Instance.HandCloseNoNestCommon)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }
    }

    public void Invoke_Lottery()
    {
        // The price is taken from the first undrawn pool, whichever pool is hit, so at least one
        // undrawn pool is required.
        if (_buying)
        {
            return;
        }

        _refreshing = false;
        _buyData = DataManager.GetBuyDataByID(DataManager.GiftBagData.GetObject(_canLotteryGiftBagIds[0]).BuyId);
        // When gold is short, the buy-gold panel opens for the full cost; a successful purchase
        // makes OnBuyByRmbSuccess call this method again after 0.3 s.
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _buyData.GoldCost)
        {
            HudBuyGoldOrSilver p = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            p.SetData(1, _buyData.GoldCost, SystemType.LiBaoSystem);
        }
        else
        {
            // Switches the running chain to 0.1 s steps that are allowed to stop on the target.
            _curRountCount = 0;

            _triggerLightAnimOnlyRunning = false;
            _lotteryRunningTime = 0.1f;
            TriggerLightAnim();
        }
    }

    // 触发闪光动画
    public void TriggerLightAnim()
    {
        // For a real draw: the buttons are hidden, and _isBuying locks close, refresh and trial. A
        // random undrawn pool becomes the stop target after a 2 to 3 s minimum spin.
        if (!_triggerLightAnimOnlyRunning)
        {
            LotteryBtn.SetActive(false);
            RefreshBtn.SetActive(false);
            _isBuying = true;

            if (_canLotteryGiftBagIds.Count > 1)
            {
                _fightGiftBagId = _canLotteryGiftBagIds[Random.Range(0, _canLotteryGiftBagIds.Count)];
            }
            else
            {
                _fightGiftBagId = _canLotteryGiftBagIds[0];
            }

            _minLotteryTime = Random.Range(2.0f, 3.0f);
            _lottery = true;
            _lotteryTiming = 0.0f;
        }

        // 已有跳动链在运行时沿用该链，不再重复启动
        if (_lightChainRunning)
        {
            return;
        }
        _lightChainRunning = true;

        // For a new chain, a random direction is chosen and the index is stepped once against it
        // before JumpToNext moves it; from the starting index 2 going forward it becomes 1, then
        // 2.
        _zheng = Random.Range(0, 2) == 0 ? true : false;
        if (_zheng)
        {
            _curLotteryIndex = (_curLotteryIndex - 1) % _items.Count;
        }
        else
        {
            _curLotteryIndex = (_curLotteryIndex + 1) % _items.Count;
        }
        JumpToNext();
    }

    /// <summary>
    /// Index of the lit panel; starts on the middle one of five.
    /// </summary>
    private int _curLotteryIndex = 2;
    private bool _lottery = false;
    private float _lotteryTiming = 0.0f;
    /// <summary>
    /// Seconds each panel stays lit: 1.0 while idling, 0.1 during a draw.
    /// </summary>
    private float _lotteryRunningTime = 0.1f;
    /// <summary>
    /// True while the highlight moves toward higher indices.
    /// </summary>
    private bool _zheng = true;

    /// <summary>
    /// Reward pairs of the landed pool, with x the item id and y the count, kept from
    /// TriggerJumpOver until OnBuySuccess.
    /// </summary>
    private List<Vector2> _buyingRewards = new List<Vector2>();

    /// <summary>
    /// True for the idle highlight, which never stops or buys anything.
    /// </summary>
    private bool _triggerLightAnimOnlyRunning = false;
    /// <summary>
    /// True while a JumpToNext chain is alive, so TriggerLightAnim does not start a second one;
    /// only JumpOver clears it.
    /// </summary>
    private bool _lightChainRunning = false;

    // 抽卡初始化
    private void InitLightAnim()
    {
        _lottery = false;
        _lotteryTiming = 0.0f;

        LotteryLight.gameObject.SetActive(false);
    }

    // 抽卡动画逻辑
    public void LightAnimLogic()
    {
        // Timing advances only during a draw; JumpToNext compares it with _minLotteryTime.
        if (_lottery)
        {
            _lotteryTiming += Time.deltaTime;
            if (_lotteryTiming >= _minLotteryTime)
            {
            }
        }
    }

    /// <summary>
    /// The highlight bounces between the ends instead of wrapping: with five panels, going forward
    /// from 4 it turns to 3 and reverses, and going back from 0 it turns to 1.
    /// </summary>
    public void JumpToNext()
    {
        // 正传
        if (_zheng)
        {
            if (_curLotteryIndex < _items.Count - 1)
            {
                _curLotteryIndex++;
            }
            else
            {
                _curLotteryIndex--;
                _zheng = false;
            }
        }
        else
        {
            if (_curLotteryIndex > 0)
            {
                _curLotteryIndex--;
            }
            else
            {
                _curLotteryIndex++;
                _zheng = true;
            }
        }

        // The chain stops only when three things hold: the minimum time has passed, the lit panel
        // holds the target pool, and this is a real draw. That last light stays on and calls
        // JumpOver; any other step calls JumpComplete to continue.
        if (_lotteryTiming >= _minLotteryTime && _items[_curLotteryIndex].Data.Id == _fightGiftBagId && !_triggerLightAnimOnlyRunning)
        {
            _items[_curLotteryIndex].TriggerLight(_lotteryRunningTime, JumpOver, false);
        }
        else
        {
            _items[_curLotteryIndex].TriggerLight(_lotteryRunningTime, JumpComplete);
            AudioManager.PlaySound(AudioManager.ChouJiangingPath);
        }
    }

    public void JumpComplete()
    {
        JumpToNext();
    }

    // 抽卡成功以后回调
    public void JumpOver()
    {
        // Ends spin timing and frees the chain, so the next TriggerLightAnim starts a new one.
        _lottery = false;

        _lightChainRunning = false;
        // Delayed purchase; ReallyInit and Invoke_Close cancel it by name.
        Invoke("TriggerJumpOver", 0.3f);

        AudioManager.PlaySound(AudioManager.YiJianStepPath);
    }

    public void TriggerJumpOver()
    {
        ReqExchangeItem req = new ReqExchangeItem();
        Dictionary<int, int> buyCards = new Dictionary<int, int>();
        // Pays the gold cost of the pool read in Invoke_Lottery.
        buyCards.Add((int)ItemType.Gold, _buyData.GoldCost);

        _buyingRewards = Common.GetRewardItemsByStr(_items[_curLotteryIndex].Data.Reward);
        Dictionary<int, int> rewards = new Dictionary<int, int>();

        for (int i = 0; i < _buyingRewards.Count; ++i)
        {
            // A reward whose id is already owned as a card with a count above zero is swapped for
            // _commonNum of the same id, for example 30 instead of its listed count.
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_buyingRewards[i].x))
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards[((byte)_buyingRewards[i].x)] > 0)
                {
                    rewards.Add((int)_buyingRewards[i].x, _commonNum);
                    continue;
                }
            }

            // Unowned rewards keep their listed count; an unowned character fragment also clears
            // AttachRewardPop, which OnBuySuccess sets back.
            rewards.Add((int)_buyingRewards[i].x, (int)_buyingRewards[i].y);

            if (Common.GetItemType((int)_buyingRewards[i].x) == ItemType.CharacterFlagment)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_buyingRewards[i].x))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards[((byte)_buyingRewards[i].x)] > 0)
                    {
                        continue;
                    }
                }

                GameRunningData.Instance.AttachRewardPop = false;
            }
        }

        // Must be set before the request so the success broadcast is accepted.
        _buying = true;

        ProxyUser.Instance.ReqExchangeItem(buyCards, rewards, _items[_curLotteryIndex].Data.Discount, false, LotterySuccess, null, true);

        // 向统计数据中传入抽取礼包成功的统计
        if (_isWeapon && _buyingRewards != null && _buyingRewards.Count > 0)
        {
            // 武器秘宝抽取成功
            if (Common.GetItemType((int)_buyingRewards[0].x) == ItemType.Weapon)
            {
                NewItemData itemData = DataManager.NewItemData.GetObject((int)_buyingRewards[0].x);
                if (itemData != null)
                {
                    CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WeaponLottery, itemData.Name.ToString());
                }
            }
        }
    }

    // 抽卡成功的回调
    private void LotterySuccess()
    {
        // Reports an analytics event for each character fragment received.
        for (int i = 0; i < _buyingRewards.Count; ++i)
        {
            if (Common.GetItemType((int)_buyingRewards[i].x) == ItemType.CharacterFlagment)
            {
                CharacterData temp = DataManager.CharacterData.GetObject((byte)_buyingRewards[i].x);
                if (temp != null)
                {
                    CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Gift_Draw, temp.Name);
                }
            }
        }
    }

    // 购买的回调
    public void OnBuySuccess()
    {
        // Ignores exchange successes that do not belong to this HUD's draw.
        if (!_buying)
        {
            return;
        }

        GameRunningData.Instance.AttachRewardPop = true;

        // 购买成功之后需要设置解锁
        bool hasUpdateData = false;
        // Character fragments unlock their card, and wugong fragments unlock the entry
        // GetMinWuGongDataByItemId returns; hasUpdateData tells that unlock whether a card unlock
        // came earlier in the list.
        if (_buyingRewards != null && _buyingRewards.Count > 0)
        {
            for (int i = 0; i < _buyingRewards.Count; ++i)
            {
                if (Common.GetItemType((int)_buyingRewards[i].x) == ItemType.CharacterFlagment)
                {
                    ProxyUser.Instance.HandleUnlockCard((byte)_buyingRewards[i].x);
                    hasUpdateData = true;
                }
                else if (Common.GetItemType((int)_buyingRewards[i].x) == ItemType.KungFuFlagmemt)
                {
                    ProxyUser.Instance.HandleUnlockWuGong(DataManager.GetMinWuGongDataByItemId((int)_buyingRewards[i].x).Id, false, hasUpdateData);
                }
            }
        }

        // Asks the server to record the landed pool as drawn; the reply arrives through
        // OnRecordDrawGiftSuccess.
        ProxyUser.Instance.ReqRecordDrawGifts(_datas[0].LotteryId, _items[_curLotteryIndex].Data.Id, _isWeapon);

        // Clearing both flags here unlocks closing, refreshing and new draws.
        _buying = false;
        _isBuying = false;
    }

    // 记录成功的回调
    public void OnRecordDrawGiftSuccess(int giftId)
    {
        // Reads the drawn list for this lottery id from the user info; a missing or null entry
        // counts as nothing drawn.
        List<int> drawedGifts = new List<int>();
        if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_datas[0].LotteryId))
        {
            drawedGifts = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_datas[0].LotteryId];
            if (drawedGifts == null)
            {
                drawedGifts = new List<int>();
            }
        }

        // Rebuilds pool states, the draw button and the refresh cost from the new list.
        ReallySetData(_datas, drawedGifts);
        UpdateBtnDisplay();
        UpdateItemColor(giftId);
    }

    // 重置参与抽取服务器记录成功的回调
    private void OnClearRecordDrawGiftSuccess()
    {
        List<int> drawedGifts = new List<int>();
        if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_datas[0].LotteryId))
        {
            drawedGifts = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_datas[0].LotteryId];
            if (drawedGifts == null)
            {
                drawedGifts = new List<int>();
            }
        }

        // After a reset the HUD is rebuilt through the full ReallyInit path, passing true so the
        // common layer is not hidden again.
        SetData(_datas, drawedGifts, _isWeapon);
        ReallyInit(true);
    }

    // 打开rmb购买成功的回调
    public void OnBuyByRmbSuccess()
    {
        // Gold bought for a refresh must not start a draw.
        if (_refreshing)
        {
            return;
        }

        // Retries the draw that lacked gold.
        Invoke("Invoke_Lottery", 0.3f);
    }

    // 打开说明
    public void OpenRuleInstruction()
    {
        if (_isWeapon)
        {
            RuleInstruction_Weapon.SetActive(true);
        }
        else
        {
            RuleInstruction.SetActive(true);
        }
    }

    // 关闭说明
    public void CloseRuleInstruction()
    {
        RuleInstruction.SetActive(false);
        RuleInstruction_Weapon.SetActive(false);
    }

    private void OnRefreshWponLottery()
    {
        
    }

    // 刷新按钮触发回调
    public void Invoke_Refresh()
    {
        // 如果正在抽卡则不能刷新
        if (_isBuying)
        {
            return;
        }

        // Refresh is offered only in weapon mode; otherwise the tap does nothing.
        if (_isWeapon)
        {
            // 如果金砖不够显示购买金砖界面
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _refreshCost)
            {
                // The buy panel is placed 5 depth above this HUD and asks only for the shortfall:
                // a cost of 50 with 30 gold asks for 20.
                HudBuyGoldOrSilver p = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                if (HudPanel != null)
                {
                    p.AddPanelDepth(HudPanel.depth + 5);
                }

                int tempCount = _refreshCost - ProxyUser.Instance.RecLogin.UserInfo.Gold;
                p.SetData(1, tempCount, SystemType.LiBaoSystem);
                // Marks the pending gold purchase as belonging to a refresh.
                _refreshing = true;
            }
            else
            {
                HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, string.Format("是否消耗{0}金砖手动刷新?", _refreshCost),
                    TriggerRefresh, null, "刷新", "取消", -5.0f, 0.937f, 0.1176f, 0.0078f, 42, -59.0f);
            }
        }
    }

    public void TriggerRefresh()
    {
        // Pays the refresh cost through an exchange with no rewards at discount 1.0;
        // CostRefreshCallback continues once it succeeds.
        ReqExchangeItem req = new ReqExchangeItem();
        _refreshing = false;
        Dictionary<int, int> buyCards = new Dictionary<int, int>();
        buyCards.Add((int)ItemType.Gold, _refreshCost);

        Dictionary<int, int> rewards = new Dictionary<int, int>();

        ProxyUser.Instance.ReqExchangeItem(buyCards, rewards, 1.0f, false, CostRefreshCallback, null, true);
    }

    public void CostRefreshCallback()
    {
        // Clears the drawn records on the server, then builds new random pools and reopens the HUD
        // with them.
        ProxyUser.Instance.ReqResetDrawedGifts(_datas[0].LotteryId);

        // 决定随机奖池
        List<GiftBagData> data = ProxyUser.Instance.TriggerRefreshWeaponLottery();
        ProxyUser.Instance.OpenHudLotteryByWeaponAndRefresh(data);
        _refreshing = false;
    }

    public void CostRefreshCallbackFailed()
    {
        _refreshing = false;
    }

    public void UpdateRefreshCostDisplay()
    {
        RefreshCostLbl.text = _refreshCost.ToString();
    }

}
