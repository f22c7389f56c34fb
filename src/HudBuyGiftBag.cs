/*
 * Shows one purchasable gift bag and its optional trial. SetData looks up the bag's GiftBagData
 * and BuyData, builds the reward list, and picks a trial card or WuGong; for a character fragment
 * it also builds an UltralSkillUI preview that PlayerRepeat replays. UpdateUI then lays out art,
 * buttons and the name sprite from the bag's config strings. Invoke_Buy starts either the in-app
 * purchase or a Jinzhuan exchange and sets _buying, and OnBuySuccess acts on EXCHANGE_ITEM_SUCCESS
 * only while that flag is set. Invoke_Use writes ConfigManager test fields and loads the Test
 * scene instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HudBuyGiftBag : HudBase
{
    public GameObject RmbRoot;
    public Transform BtnTrans;
    public GameObject TestBtn;
    public Transform ClostBtn;
    public GameObject NoRmbRoot;
    public UI2DSprite NoRmbCostSprite;
    public UILabel NoRmbCostLbl;
    public UI2DSprite GiftCG;
    public UI2DSprite NameSprite;
    /// <summary>
    /// SetData puts this count in place of the first reward's count when the player already holds
    /// more than zero of the card keyed by that reward's id; e.g. a reward of (id, 10) becomes (id,
    /// 30) with the default.
    /// </summary>
    public int _commonNum = 30;
    private GiftBagData _giftBagData;
    private BuyData _buyData;
    /// <summary>
    /// When true and gold is short, Invoke_Buy may ask the gold HUD for an amount taken from a
    /// server-chosen gift bag instead of this bag's GoldCost.
    /// </summary>
    private bool _isControl;
    /// <summary>
    /// Selects the in-app purchase path over the Jinzhuan exchange in both UpdateUI and Invoke_Buy.
    /// </summary>
    private bool _rmbCost;
    private List<Vector2> _rewards;
    /// <summary>
    /// Set only by Invoke_Buy and cleared by Init, BuyItemOverCallback and OnBuySuccess;
    /// OnBuySuccess ignores broadcasts while it is false.
    /// </summary>
    private bool _buying;
    public GameObject DetailRoot;
    private bool _testBtn;
    /// <summary>
    /// Added to the configured buy-button X: 0 when the try button shows, -80 when it is hidden.
    /// </summary>
    private float _btnOffsetX;
    private Callback _overCallback;
    public Transform UltralSkillUIRoot;
    private UltralSkillUI _ulTralSkillUI;
    public Animation UlTralSkillCameraAnim;
    /// <summary>
    /// Gate for PlayerRepeat: Init1 clears it and Init sets it, so the preview replays only after
    /// Init.
    /// </summary>
    private bool _skillPreviewReady = false;
    /// <summary>
    /// Seconds accumulated in Update; reaching 2 replays the preview.
    /// </summary>
    private float _playerRepeat;
    private CardData _cardData;
    private WuGongData _wuGongData;
    /// <summary>
    /// Scratch string for the CG and name sprite choices in UpdateUI.
    /// </summary>
    private string _tempStr;

    /// <summary>
    /// Hides any preview left from an earlier bag and clears the ready flag, so PlayerRepeat stays
    /// idle until Init sets it again.
    /// </summary>
    public override void Init1()
    {
        base.Init1();
        _skillPreviewReady = false;
        if (_ulTralSkillUI != null)
        {
            _ulTralSkillUI.gameObject.SetActive(false);
        }
        _playerRepeat = 0;
    }

    /// <summary>
    /// Clears _buying so a stale purchase cannot trigger OnBuySuccess, and hides the detail, try
    /// and close buttons before the preview loop is enabled.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _buying = false;
        DetailRoot.SetActive(false);
        TestBtn.SetActive(false);
        ClostBtn.gameObject.SetActive(false);
        _skillPreviewReady = true;
        _playerRepeat = 0;
    }

    public override void Update()
    {
        base.Update();
        // The counter is reset to 0 rather than reduced by 2, so any overshoot past 2 seconds is
        // dropped.
        _playerRepeat += Time.deltaTime;
        if (_playerRepeat >= 2)
        {
            PlayerRepeat();
            _playerRepeat = 0;
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        // EXCHANGE_ITEM_SUCCESS drives OnBuySuccess; the load-level message hides the preview root
        // after a scene load.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.APPLICATION_LOAD_LEVEL.ToString(), OnApplicationLoadLevel);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.APPLICATION_LOAD_LEVEL.ToString(), OnApplicationLoadLevel);
    }

    /// <summary>
    /// Must run before UpdateUI or any Invoke_ handler, since they read _giftBagData, _buyData and
    /// _rewards. giftId must resolve to a bag and its BuyId to a BuyData, as both results are used
    /// directly. testBtn takes effect only when the rewards yield a card or a WuGong.
    /// </summary>
    public void SetData(int giftId, bool isControl = false, bool testBtn = true, Callback overCallback = null)
    {
        // Cleared first so a previously shown bag cannot leave a trial target behind.
        _cardData = null;
        _wuGongData = null;
        _overCallback = overCallback;
        _giftBagData = DataManager.GiftBagData.GetObject(giftId) as GiftBagData;
        _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
        _isControl = isControl;
        // An empty or "0" PayCode means the bag is paid in Jinzhuan; any other code goes through
        // the in-app purchase.
        if (string.IsNullOrEmpty(_buyData.PayCode) || _buyData.PayCode == "0")
        {
            _rmbCost = false;
        }
        else
        {
            _rmbCost = true;
        }

        // Rewards are (item id, count) pairs; only the first pair is checked against owned cards.
        _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward);
        if (_rewards != null && _rewards.Count != 0)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_rewards[0].x))
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_rewards[0].x] > 0)
                {
                    //修改奖励
                    _rewards[0] = new Vector2(_rewards[0].x, _commonNum);
                }
            }
        }

        // Every reward is scanned, so when several are character or KungFu fragments the last of
        // each kind wins.
        ItemType itemType = ItemType.None;
        for (int i = 0; i < _rewards.Count; i++)
        {
            itemType = Common.GetItemType((int)_rewards[i].x);

            if (itemType == ItemType.CharacterFlagment)
            {
                _cardData = DataManager.CardData.GetObject((int)_rewards[i].x) as CardData;
            }
            else if (itemType == ItemType.KungFuFlagmemt)
            {
                // A KungFu fragment yields a trial WuGong only when the bag's AutoUnlockWuGong is
                // non-zero.
                if (_giftBagData == null || _giftBagData.AutoUnlockWuGong == 0)
                {
                    _wuGongData = null;
                }
                else
                {
                    _wuGongData = DataManager.GetMinWuGongDataByItemId((int)_rewards[i].x);
                }
            }
        }

        _testBtn = testBtn;

        // The try button is forced off when there is nothing to try.
        if (_cardData == null && _wuGongData == null)
        {
            _testBtn = false;
        }

        if (_testBtn)
        {
            _btnOffsetX = 0;
        }
        else
        {
            _btnOffsetX = -80;
        }

        //背景特效显示
        UltralSkillUIRoot.gameObject.SetActive(false);
        // A preview is built only for bags with a character fragment; for WuGong-only and other
        // bags the root stays hidden.
        if (_cardData != null && _giftBagData != null)
        {
            //角色数据
            CharacterData characterData = DataManager.CharacterData.GetObject((byte)_cardData.ID, false) as CharacterData;
            //如果存在
            if (null != characterData)
            {
                // The existing preview is reused when its GameObject name equals the character's
                // ModelName; otherwise it is destroyed and recreated, so switching bags does not
                // stack previews.
                if ((_ulTralSkillUI == null ||
                (_ulTralSkillUI != null && _ulTralSkillUI.gameObject.name != characterData.ModelName)))
                {
                    //如果不为空
                    if (_ulTralSkillUI != null)
                    {
                        GameObject.Destroy(_ulTralSkillUI.gameObject);
                        _ulTralSkillUI = null;
                    }

                    _ulTralSkillUI = Common.CreateUlTralSkillUI(characterData, 72, false, 0.625f);

                    if (_ulTralSkillUI != null)
                    {
                        _ulTralSkillUI.transform.parent = UltralSkillUIRoot;
                        _ulTralSkillUI.transform.localScale = Vector3.one;
                        _ulTralSkillUI.transform.localPosition = new Vector3(0, 0, 100);
                    }

                }
            }
            if (_ulTralSkillUI != null)
            {
                // Left inactive here; PlayerRepeat switches it back on and starts playback.
                _ulTralSkillUI.gameObject.SetActive(false);
                UltralSkillUIRoot.gameObject.SetActive(true);
            }
        }

        // Starts the preview at once instead of waiting for the 2-second timer; this does nothing
        // before Init or without a preview.
        PlayerRepeat();
        UpdateUI();
    }

    /// <summary>
    /// Deactivating and reactivating the preview and the camera animation object before calling
    /// Play restarts both from the beginning on each call.
    /// </summary>
    private void PlayerRepeat()
    {
        if (_skillPreviewReady == false)
        {
            return;
        }

        if (_ulTralSkillUI == null)
        {
            return;
        }

        _ulTralSkillUI.gameObject.SetActive(false);

        _ulTralSkillUI.gameObject.SetActive(true);
        UlTralSkillCameraAnim.gameObject.SetActive(false);
        UlTralSkillCameraAnim.gameObject.SetActive(true);

        _ulTralSkillUI.Play();
        UlTralSkillCameraAnim.Play();
    }

    /// <summary>
    /// Depends only on state set by SetData and on server switches, so it can be called again to
    /// refresh the display.
    /// </summary>
    public void UpdateUI()
    {
        // A non-zero CardName switch always uses CG; otherwise CGNoIp is preferred when set. The
        // same choice is repeated below for the name sprite.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)//IP屏蔽
        {
            _tempStr = _giftBagData.CG;
        }
        else
        {
            if (string.IsNullOrEmpty(_giftBagData.CGNoIp))
            {
                _tempStr = _giftBagData.CG;
            }
            else
            {
                _tempStr = _giftBagData.CGNoIp;
            }
        }

        GiftCG.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Gift/" + _tempStr);

        // Native size is applied first, then the configured position and the uniform CGScale on x
        // and y.
        GiftCG.MakePixelPerfect();
        GiftCG.gameObject.transform.localPosition = new Vector3(_giftBagData.CGPosX, _giftBagData.CGPosY, 0);
        GiftCG.transform.localScale = new Vector3(_giftBagData.CGScale, _giftBagData.CGScale, 1);

        if (_rmbCost == true)
        {
            RmbRoot.gameObject.SetActive(true);
            NoRmbRoot.gameObject.SetActive(false);

            // ButtonPos is split on ';' and needs at least two values; e.g. "100;-50" with the try
            // button hidden places the buy button at (20, -50). The gold branch applies the same
            // layout.
            float[] btnPos = Util.GetFloatArrayFromString(_giftBagData.ButtonPos, ';');
            if (btnPos != null && btnPos.Length >= 2)
            {
                BtnTrans.localPosition = new Vector3(btnPos[0] + _btnOffsetX, btnPos[1]);
            }
        }
        else
        {
            RmbRoot.gameObject.SetActive(false);
            NoRmbRoot.gameObject.SetActive(true);

            // The gold path shows GoldCost next to the Jinzhuan item's icon.
            NoRmbCostLbl.text = _buyData.GoldCost.ToString();
            NoRmbCostSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Goods/" + DataManager.NewItemData.GetObject(BuyProductType.Jinzhuan).IconName);

            float[] btnPos = Util.GetFloatArrayFromString(_giftBagData.ButtonPos, ';');
            if (btnPos != null && btnPos.Length >= 2)
            {
                BtnTrans.localPosition = new Vector3(btnPos[0] + _btnOffsetX, btnPos[1]);
            }
        }

        // Uses the same ';' format; the close button stays put if fewer than two values parse.
        float[] closeBtnPos = Util.GetFloatArrayFromString(_giftBagData.CloseBtnPos, ';');
        if (closeBtnPos != null && closeBtnPos.Length >= 2)
        {
            ClostBtn.localPosition = new Vector3(closeBtnPos[0], closeBtnPos[1]);
        }

        TestBtn.SetActive(_testBtn);
        // The detail area shows only for silver or gold VIP bags that also show the try button.
        if (_giftBagData.GiftBagType == GiftBagType.BuySilverVIP || _giftBagData.GiftBagType == GiftBagType.BuyGoldVIP)
        {
            if (_testBtn == true)
            {
                DetailRoot.SetActive(true);
            }
            else
            {
                DetailRoot.SetActive(false);
            }
        }
        else
        {
            DetailRoot.SetActive(false);
        }

        //名字
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)//IP屏蔽
        {
            _tempStr = _giftBagData.NameSprite;
        }
        else
        {
            if (string.IsNullOrEmpty(_giftBagData.NameNoIpSprite))
            {
                _tempStr = _giftBagData.NameSprite;
            }
            else
            {
                _tempStr = _giftBagData.NameNoIpSprite;
            }
        }

        // Cleared first so a bag without a name sprite does not keep the previous bag's name.
        NameSprite.sprite2D = null;
        if (string.IsNullOrEmpty(_tempStr) == false)
        {
            NameSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Gift/Name/" + _tempStr);
            NameSprite.MakePixelPerfect();
            if (!string.IsNullOrEmpty(_giftBagData.NameSpritePos) && NameSprite.sprite2D != null)
            {
                // Unlike the button positions, NameSpritePos is split on '|', and it is applied
                // only when the sprite loaded.
                float[] nameSpritePos = Util.GetFloatArrayFromString(_giftBagData.NameSpritePos, '|');
                if (nameSpritePos != null && nameSpritePos.Length >= 2)
                {
                    NameSprite.transform.localPosition = new Vector3(nameSpritePos[0], nameSpritePos[1], 0);
                    NameSprite.pivot = UIWidget.Pivot.Left;//左对齐
                }
            }
        }

    }

    /// <summary>
    /// Does nothing without a trial target or while a guide runs. It then fills ConfigManager with
    /// the trial character, WuGong, weapon, skin and level, clears the room state and loads the
    /// Test scene in SingleTest mode.
    /// </summary>
    public void Invoke_Use()
    {
        if (_cardData == null && _wuGongData == null)
        {
            return;
        }

        if (GuideManager.Instance.Guiding == true)
        {
            HudTips.Instance.PlayTip("教学引导不能试用");
            return;
        }

        //记录从主界面进的
        GameRunningData.Instance.BattleToMainHud = HudType.None;

        //设置试玩武将
        if (_cardData != null)
        {
            ConfigManager.Instance.TestCharacterId = (byte)_cardData.ID;
        }

        if (_wuGongData != null)
        {
            //试玩层数加一 (调整为从下标1开始)
            ConfigManager.Instance.TestGiftBagWuGongId = _wuGongData.Id + 3;
        }

        // A WuGong-only bag has no card, so the first entry of the player's Cards dictionary
        // supplies the card used for the weapon and skin lookups.
        if (_cardData == null)
        {
            //截取第一个武器
            foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Cards)
            {
                _cardData = DataManager.CardData.GetObject((int)item.Key) as CardData;
                break;
            }
        }

        ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId((byte)_cardData.ID, (ItemType.Weapon));
        ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId((byte)_cardData.ID, (ItemType.Skin));

        ConfigManager.Instance.TestLevel = -2;//-2为通关

        ProxyRoom.Instance.RoomState = null;

        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;

        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);
        if (_cardData != null)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1);
        }

    }

    /// <summary>
    /// Ignored while this HUD is still opening or closing. The in-app path ends in
    /// BuyItemOverCallback. The gold path either opens the gold purchase HUD when gold is short or
    /// requests an exchange of GoldCost Jinzhuan for the rewards.
    /// </summary>
    public void Invoke_Buy()
    {
        if (HudManager.Instance.OpeningHuds.ContainsKey(HudType) ||
                  HudManager.Instance.ClosingHuds.ContainsKey(HudType))
        {
            return;
        }

        if (_rmbCost == true)
        {
            // ProxyUser keeps these values for its in-app callbacks and shares them with
            // HudBuyGoldOrSilver, which sets its own discount and double rate, so they are reset
            // here on each purchase.
            ProxyUser.Instance.RmbRewards = _rewards;//新增礼包奖励

            _buying = true;
            ProxyUser.Instance.RmbDoubleRate = false;
            ProxyUser.Instance.RmbDiscount = 1;

            PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id,
                                                      new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbSuccess),
                                                      new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbFailed),
                    BuyItemOverCallback);
        }
        else
        {
            // When gold is short, HudBuyGoldOrSilver opens for Jinzhuan, drawn 5 depth units above
            // this panel.
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _buyData.GoldCost)
            {
                HudBuyGoldOrSilver ptr = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver,
                                                          true, null, true) as HudBuyGoldOrSilver;
                if (HudPanel != null)
                {
                    ptr.AddPanelDepth(HudPanel.depth + 5);
                }

                // The amount is the first reward count of the server-named bag when that bag
                // exists with a non-zero BuyId, and GoldCost otherwise; e.g. a bag whose first
                // reward is (id, 600) requests 600.
                if (_isControl == true)
                {
                    //如果有特殊规定内购点显示
                    int num = _buyData.GoldCost;
                    if (ProxyUser.Instance.RecServerControl != null &&
                        ProxyUser.Instance.HasReqServerControl &&
                        ProxyUser.Instance.RecServerControl.GiftPack.NotEnoughGold != 0)
                    {
                        GiftBagData data =
                            DataManager.GiftBagData.GetObject(ProxyUser.Instance.RecServerControl.GiftPack.NotEnoughGold) as
                                GiftBagData;
                        if (data != null && data.BuyId != 0)
                        {
                            num = (int) Common.GetRewardItemsByStr(data.Reward)[0].y;
                        }
                    }

                    ptr.SetData(BuyProductType.Jinzhuan, num);
                    return;
                }

                ptr.SetData(BuyProductType.Jinzhuan, _buyData.GoldCost);
            }
            else
            {
                //UserInfo
                Dictionary<int, int> costDic = new Dictionary<int, int>();
                costDic.Add(BuyProductType.Jinzhuan, _buyData.GoldCost);//花费
                //Reward
                Dictionary<int, int> getDic = new Dictionary<int, int>();

                for (int i = 0; i < _rewards.Count; i++)
                {
                    getDic.Add((int)_rewards[i].x, (int)_rewards[i].y);
                }

                // Set before the request so the success broadcast is recognised in OnBuySuccess.
                _buying = true;
                ProxyUser.Instance.ReqExchangeItem(costDic, getDic,
                                                   _giftBagData.Discount, false, null, null, true);

            }
        }
    }

    /// <summary>
    /// Ends the in-app flow. On success for a bag listed in Common.FuLiGiftIds, it stores a
    /// PlayerPrefs flag keyed by the bag id and broadcasts BUY_FULI_GIFT_SUCCESS with that id.
    /// </summary>
    public void BuyItemOverCallback(bool success)
    {
        _buying = false;
        if (success && _giftBagData != null && Common.FuLiGiftIds.Contains(_giftBagData.Id))//福利礼包购买成功了
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.FU_LI_GIFT_BUY_FLAG + "_" + _giftBagData.Id, 1);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BUY_FULI_GIFT_SUCCESS.ToString(), _giftBagData.Id);
        }
    }

    /// <summary>
    /// The HUD closes first, and unlock handling runs afterwards. With no rewards it returns right
    /// after closing, leaving _buying set and the bag not recorded as bought.
    /// </summary>
    public void OnBuySuccess()
    {
        if (_buying == false)
        {
            return;
        }
        HudManager.Instance.CloseHud(HudType);

        if (_rewards == null || _rewards.Count == 0)
        {
            return;
        }

        bool hasPopUnlockTip = false;
        if (_rewards != null && _rewards.Count > 0)
        {
            for (int i = 0; i < _rewards.Count; i++)
            {
                if (Common.GetItemType((int)_rewards[i].x) == ItemType.CharacterFlagment)
                {
                    //弹出是否是可以解锁的武将
                    ProxyUser.Instance.HandleUnlockCard((byte)_rewards[i].x);
                    // Later WuGong unlocks are told a card tip has already been raised, so reward
                    // order matters: a KungFu fragment listed before the character fragment still
                    // sees false.
                    hasPopUnlockTip = true;
                }
                else if (Common.GetItemType((int)_rewards[i].x) == ItemType.KungFuFlagmemt)
                {
                    if (_giftBagData != null && _giftBagData.AutoUnlockWuGong > 0)//只有一个武功可以解锁
                    {
                        // GetMinWuGongDataByItemId must return data here, as its Id is read
                        // directly.
                        WuGongData data = DataManager.GetMinWuGongDataByItemId((int)_rewards[i].x);
                        ProxyUser.Instance.HandleUnlockWuGong(data.Id, false, hasPopUnlockTip);
                    }
                }
            }
        }
        _buying = false;
        //已经购买了的礼包
        if (_giftBagData != null)
        {
            ProxyUser.Instance.SetHasBuyGiftBagId(_giftBagData.Id);
        }
    }

    /// <summary>
    /// 加载完成后把背景特效隐藏
    /// </summary>
    private void OnApplicationLoadLevel()
    {
        UltralSkillUIRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the VIP detail HUD and calls the tab method matching this bag's silver, gold or
    /// diamond VIP type; other bag types call nothing on it.
    /// </summary>
    public void Invoke_Detail()
    {
        HudVipDetail hud = HudManager.Instance.OpenHud(HudType.HudVipDetail) as HudVipDetail;
        if (hud != null)
        {
            if (_giftBagData.GiftBagType == GiftBagType.BuySilverVIP)
            {
                hud.Invoke_SilverVIP();
            }
            else if (_giftBagData.GiftBagType == GiftBagType.BuyGoldVIP)
            {
                hud.Invoke_GoldVIP();
            }
            else if (_giftBagData.GiftBagType == GiftBagType.BuyDiamondVIP)
            {
                hud.Invoke_DiamondVIP();
            }
        }
    }

    public override void OnCloseHud(HudType hudType)
    {
        base.OnCloseHud(hudType);
    }

    public override void Invoke_Close()
    {
        // Close is ignored while the inherited _timing is below 0.6.
        if (_timing < 0.6f)
        {
            return;
        }

        base.Invoke_Close();

        // The callback runs once and is then cleared, so a second close does not call it again.
        if (_overCallback != null)
        {
            _overCallback();
            _overCallback = null;
        }
        UltralSkillUIRoot.gameObject.SetActive(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// param must parse as an integer gift id; the bag is shown without _isControl and without the
    /// try button.
    /// </summary>
    public override void GoTo(string param)
    {
        base.GoTo(param);

        SetData(int.Parse(param), false, false);
    }
}
