/*
 * Fills a player info screen in three parts: a left panel with level, name, id, fighting power,
 * experience bar, VIP badge, server area and two rank badges; cards for the integral match and the
 * PVP arena that request their data over HTTP and then show three character cards plus rank and
 * points; and a right panel that lays out those cards, shows base stats for the level and opens
 * other HUDs. The left panel's Init must run before UpdateUI, because it hands the
 * level-to-experience table to the slider that UpdateUI then drives. Rank badges refresh through
 * broadcast messages once AddListener is called, and ReleaseListener must undo that with the same
 * handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class PlayerInfoLeftPanel : MonoBehaviour
{
    public UILabel LvLbl;
    public UILabel PlayerName;
    public UILabel ZDL;
    public UISlider ExpSlider;
    public SliderProgress SliderProgress;
    public UI2DSprite VipSprite;
    public GameObject VipEffect;
    public UI2DSprite[] VipEffectSprites;
    public UI2DSprite Detail;
    public UILabel Attack;
    public UILabel Defence;
    public UILabel Health;

    public Transform WuLinDuanWeiRoot;
    public UILabel WuLinDuanWeiText;
    /// <summary>
    /// Badge instance kept across refreshes and passed by ref to Common.CreateDuanWeiIcon on every
    /// redraw; the matching field below serves the PVP badge in the same way.
    /// </summary>
    private DuanWeiItem _wuLinduanWeiItem;

    public Transform HuaShanDuanWeiRoot;
    public UILabel HuaShanDuanWeiText;
    private DuanWeiItem _huaShanduanWeiItem;

   
    public UILabel UserId;

    public UILabel AreaLbl;
    private UserIntegralData m_data;

    /// <summary>
    /// Both messages go to the same handler, so either an integral-data update or battle-ready
    /// player data redraws both rank badges. Each registration needs the matching ReleaseListener
    /// call with the same message name and method.
    /// </summary>
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateDuanWeiUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdateDuanWeiUI);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateDuanWeiUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdateDuanWeiUI);
    }

    public void Init()
    {
        // Experience falls back to 0 when the login reply has not arrived yet; UpdateUI, unlike
        // this method, reads RecLogin without a null check.
        var curExp = 0;
        if (ProxyUser.Instance.RecLogin != null)
        {
            curExp = ProxyUser.Instance.RecLogin.UserInfo.Exp;
        }

        // Level ID maps to the experience figure for that level, e.g. rows (1, 100) and (2, 250)
        // give {1:100, 2:250}; Dictionary.Add throws on a repeated key, so the level table needs
        // unique IDs.
        var levelExpMaps = new Dictionary<int, int>();
        for (var i = 0; i < DataManager.UserLevelData.Objects.Count; i++)
        {
            levelExpMaps.Add(DataManager.UserLevelData.Objects[i].ID, DataManager.UserLevelData.Objects[i].Exp);
        }

        SliderProgress.Init(curExp, ExpSlider, null, null, string.Empty, levelExpMaps);

        // Badges and the VIP glow start hidden; UpdateDuanWeiUI and UpdateUI turn them on only
        // when there is data or a VIP tier.
        WuLinDuanWeiRoot.gameObject.SetActive(false);
        HuaShanDuanWeiRoot.gameObject.SetActive(false);

        VipEffect.SetActive(false);
    }

    /// <summary>
    /// Reads every figure from the cached login reply, so RecLogin must be set before this is
    /// called.
    /// </summary>
    public void UpdateUI()
    {
        LvLbl.text = ProxyUser.Instance.RecLogin.UserInfo.Lv.ToString();
        PlayerName.text = ProxyUser.Instance.NickName;
        var userID = ProxyUser.Instance.UserId;
        // An ID of 0 or below hides the label instead of showing "ID:0".
        if (userID > 0)
        {
            UserId.text = "ID:" + userID.ToString();
            UserId.gameObject.SetActive(true);
        }
        else
        {
            UserId.gameObject.SetActive(false);
        }
        ZDL.text = Common.CalculateFightingCapacity(
            ProxyUser.Instance.RecLogin.UserInfo.Attack,
            ProxyUser.Instance.RecLogin.UserInfo.Defence,
            ProxyUser.Instance.RecLogin.UserInfo.Health).ToString();
        // Passes the current experience to the slider prepared in Init with the
        // level-to-experience map.
        SliderProgress.Play(ProxyUser.Instance.RecLogin.UserInfo.Exp);
        Attack.text = ProxyUser.Instance.RecLogin.UserInfo.Attack.ToString();
        Defence.text = ProxyUser.Instance.RecLogin.UserInfo.Defence.ToString();
        Health.text = ProxyUser.Instance.RecLogin.UserInfo.Health.ToString();

        // The sprite path is built from the tier's ToString under a /Vip/ folder, so each tier
        // needs a texture named after it.
        VipSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() +"/Vip/"+ ProxyUser.Instance.RecLogin.UserInfo.VipType.ToString(),false);
        // Tier value 0 is the non-VIP state and keeps the glow off; any other tier turns it on and
        // recolours each effect sprite with Common.SetVipEffectColor.
        if ((int)ProxyUser.Instance.RecLogin.UserInfo.VipType == 0)
        {
            VipEffect.SetActive(false);
        }
        else
        {
            VipEffect.SetActive(true);

            foreach (var effect in VipEffectSprites)
            {
                effect.color = Common.SetVipEffectColor();
            }
        }

        UpdateAreaDisplay();
    }

    /// <summary>
    /// Each badge is shown only when its reply has been received; a missing reply leaves that badge
    /// as it was, hidden after Init. The point total picks the rank entry from the paragraph table,
    /// whose AwardName becomes the label and whose data builds the icon.
    /// </summary>
    public void UpdateDuanWeiUI()
    {
        if (ProxyUser.Instance.RecGetUserIntegralData != null)
        {
            WuLinDuanWeiRoot.gameObject.SetActive(true);

            var paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, ProxyUser.Instance.RecGetUserIntegralData.info.point);
            WuLinDuanWeiText.text = paragraphData.AwardName;
            Common.CreateDuanWeiIcon(paragraphData, WuLinDuanWeiRoot, ref _wuLinduanWeiItem);
        }

        if (ProxyUser.Instance.RecPVPInfo != null)
        {
            HuaShanDuanWeiRoot.gameObject.SetActive(true);

            var paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
            HuaShanDuanWeiText.text = paragraphData.AwardName;
            Common.CreateDuanWeiIcon(paragraphData, HuaShanDuanWeiRoot, ref _huaShanduanWeiItem);
        }

   
    }

    /// <summary>
    /// Opens the gift bag for the next VIP tier up: none to Silver, Silver to Gold, Gold to
    /// Diamond. A Diamond member gets NoneVip as the target, and a target whose integer value is 0
    /// shows the limit tip instead of a panel.
    /// </summary>
    public void Invoke_OpenVipGiftBagPanel()
    {
        var vipType = VipType.NoneVip;
        if ((int)ProxyUser.Instance.RecLogin.UserInfo.VipType == 0)
        {
            vipType = VipType.SilverVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.SilverVip)
        {
            vipType = VipType.GoldVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.GoldVip)
        {
            vipType = VipType.DiamondVip;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.DiamondVip)
        {
            vipType = VipType.NoneVip;
        }

        List<GiftBagData> likeGiftBagData = null;

        if (vipType == VipType.SilverVip)
        {
            likeGiftBagData = DataManager.GetGiftBagData(GiftBagType.BuySilverVIP);
        }
        else if (vipType == VipType.GoldVip)
        {
            likeGiftBagData = DataManager.GetGiftBagData(GiftBagType.BuyGoldVIP);
        }
        else if (vipType == VipType.DiamondVip)
        {
            likeGiftBagData = DataManager.GetGiftBagData(GiftBagType.BuyDiamondVIP);
        }
        else if ((int)vipType == 0)
        {
            HudTips.Instance.PlayTip("VIP等级已达上限",1);
        }

        // Opens the purchase HUD only when the tier has gift bags, using the first bag's Id; an
        // empty or missing list does nothing further.
        if (likeGiftBagData != null && likeGiftBagData.Count != 0)
        {
          
            var hud = (HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true)as HudBuyGiftBag);
            hud.SetData(likeGiftBagData[0].Id, false, true);
        }
        
    }

    public void Invoke_OpenHudVipDetail()
    {
        HudManager.Instance.OpenHud(HudType.HudVipDetail);
    }

    public void UpdateAreaDisplay()
    {
        // Cleared first so an empty server name leaves the label blank instead of keeping an older
        // area.
        AreaLbl.text = string.Empty;
        if (!string.IsNullOrEmpty(ProxyUser.Instance.ServerName))
        {
            AreaLbl.text = "地区: " + ProxyUser.Instance.ServerName;
        }
    }
}

/// <summary>
/// Card for one competitive system, chosen by Type, that fetches its data over HTTP and fills in
/// once the reply arrives.
/// </summary>
public class PlayerInfoNetworkItem : PlayerInfoItem
{
    public GameObject WaitingNetworkFlag;

    /// <summary>
    /// Set at the end of the first Init so the card objects are created only once, while the flags
    /// and the request rerun on every Init.
    /// </summary>
    private bool _initOnce;

    /// <summary>
    /// Success callback for both requests: swaps the waiting flag for the content and redraws from
    /// the reply now cached on ProxyUser.
    /// </summary>
    public void ReqSuccessCallback()
    {
        WaitingNetworkFlag.SetActive(false);
        ContentFlag.SetActive(true);
        LockFlag.SetActive(false);

        UpdateUI();
    }

    public override void Init()
    {
        base.Init();

        WaitingNetworkFlag.SetActive(false);
        ContentFlag.SetActive(false);
        LockFlag.SetActive(false);

        // Three outcomes: a locked system shows the lock; unlocked with a UserId of 0 or more
        // shows the waiting flag and sends the request for this Type; unlocked with a negative
        // UserId shows the lock as well.
        if (SystemUtil.IsUnlockSystem(Type))
        {
            if (ProxyUser.Instance.UserId >= 0)
            {
                WaitingNetworkFlag.SetActive(true);

                if (Type == SystemType.JiFenShai)
                {
                    var reqGetUserIntegralData = new ReqGetUserIntegralData();
                    reqGetUserIntegralData.DeviceId = Common.GetReallyDeviceId();
                    reqGetUserIntegralData.ForceReq = true;
                    reqGetUserIntegralData.ReqSuccessCallback = ReqSuccessCallback;
                    // The reply ends the wait through ReqSuccessCallback; until a success arrives
                    // the waiting flag stays on and the content stays hidden.
                    reqGetUserIntegralData.HttpRequest();
                }
                else if (Type == SystemType.JueDouChang)
                {
                    ProxyUser.Instance.ReqingPVPInfoErrorTip = false;
                    var reqPVPInfo = new ReqPVPInfo();
                    reqPVPInfo.DeviceId = Common.GetReallyDeviceId();
                    reqPVPInfo.ForceReq = true;
                    reqPVPInfo.ReqSuccessCallback = ReqSuccessCallback;
                    reqPVPInfo.HttpRequest();
                }
            }
            else
            {
                WaitingNetworkFlag.SetActive(false);
                LockFlag.SetActive(true);
            }
        }
        else
        {
            LockFlag.SetActive(true);
        }
        // Layout below runs once; both systems use three cards placed 75 units apart, at x = 0, 75
        // and 150 under ItemsRootTrans, scaled to 1.2.
        if (_initOnce) return;
        _childItems = new List<GameObject>();
        if (Type == SystemType.JiFenShai)
        {
            _distance = 60;
            _clildItemMaxNum = 3;
            ItemsRootTrans.localPosition = new Vector3(137, -50.6f, 0);

            if (_childItems == null || _childItems.Count == 0)
            {
                for (var i = 0; i < _clildItemMaxNum; i++)
                {
                    // Each card is a fresh instance of the Card prefab from Resources, parented to
                    // the item root so the local offsets apply relative to it.
                    var item = (GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/Items/Card"));
                    item.transform.parent = ItemsRootTrans;
                    item.transform.localPosition = new Vector3(i * 75, 0, 0);
                    item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    _childItems.Add(item.gameObject);
                }
            }

            Title.text = "武林大会";
        }

        if (Type == SystemType.JueDouChang)
        {
            _distance = 60;
            _clildItemMaxNum = 3;
            ItemsRootTrans.localPosition = new Vector3(137, -50.6f, 0);

            if (_childItems == null || _childItems.Count == 0)
            {
                for (var i = 0; i < _clildItemMaxNum; i++)
                {
                     var item = (GameObject)Instantiate(Resources.Load<GameObject>(ResourceType.Hud + "/Items/Card"));
                    item.transform.parent = ItemsRootTrans;
                    item.transform.localPosition = new Vector3(i * 75, 0, 0);
                    item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    _childItems.Add(item);
                }
            }

            Title.text = "华山论剑";
        }

        _initOnce = true;
    }

    /// <summary>
    /// Fills the three card slots from the matching cached reply; with no reply yet the cards keep
    /// their last state. The slot count _clildItemMaxNum must not exceed the three CardInfo entries
    /// built here, or the index runs past the list.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (Type == SystemType.JiFenShai)
        {
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                var cardInfos = new List<CardInfo>();
                cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card1);
                cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card2);
                cardInfos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card3);
                for (int i = 0; i < _clildItemMaxNum; i++)
                {
                    var card = _childItems[i].GetComponent<Card>();
                    card.Init(DataManager.CharacterData.GetObject(cardInfos[i].CardId), cardInfos[i].CardStar, 0, 0);
                    // The collider is turned off so the cards are for display and take no taps.
                    card.BoxCollider2d.enabled = false;
                    card.gameObject.SetActive(true);
                }

                // Tip1 shows the rank and Tip2 the point total.
                Tip1.text = ProxyUser.Instance.RecGetUserIntegralData.info.rank.ToString();
                Tip2.text = ProxyUser.Instance.RecGetUserIntegralData.info.point.ToString();
            }
        }

        if (Type == SystemType.JueDouChang)
        {
            if (ProxyUser.Instance.RecPVPInfo != null)
            {
                var cardInfos = new List<CardInfo>();
                cardInfos.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1);
                cardInfos.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2);
                cardInfos.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3);
                for (int i = 0; i < _clildItemMaxNum; i++)
                {
                    var card = _childItems[i].GetComponent<Card>();
                    card.Init(DataManager.CharacterData.GetObject(cardInfos[i].CardId), cardInfos[i].CardStar, 0, 0);
                    card.BoxCollider2d.enabled = false;
                    card.gameObject.SetActive(true);
                }

                Tip1.text = ProxyUser.Instance.RecPVPInfo.pvpinfo.rank.ToString();
                Tip2.text = ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint.ToString();
            }
        }
    }
}

/// <summary>
/// Right side of the screen: positions the system cards, shows base stats for the player's level
/// and opens other HUDs, closing this screen when they open.
/// </summary>
public class PlayerInfoRightPanel : MonoBehaviour
{
    public List<PlayerInfoItem> PlayerInfoItems;

    public UILabel Attack;
    public UILabel Defence;
    public UILabel Health;
    public UIScrollView ScrollView;
    private HudPlayerInfo _manager;

    public void Init(HudPlayerInfo manager)
    {
        _manager = manager;

        if (PlayerInfoItems != null && PlayerInfoItems.Count != 0)
        {
            for (int i = 0; i < PlayerInfoItems.Count; i++)
            {
                if (PlayerInfoItems[i] != null)
                {
                    // Stacks items 110 units apart by list index, at y = 0, -110, -220; a null
                    // entry is skipped but keeps its slot, leaving a gap.
                    PlayerInfoItems[i].gameObject.transform.localPosition = new Vector3(0, i * -110, 0);
                    PlayerInfoItems[i].Init();
                }
            }
        }

        // Reset after the layout so the scroll view starts from the new content positions.
        ScrollView.ResetPosition();
    }

    public void UpdateUI()
    {
        var baseValue = new Vector3();

        // Stats come from the level table row for the current level, not from the player's totals
        // shown in the left panel.
        var userLvData = DataManager.UserLevelData.GetObject(ProxyUser.Instance.RecLogin.UserInfo.Lv);
        baseValue = new Vector3((float)userLvData.BaseAttack, userLvData.BaseDefence, userLvData.BaseHealth);
        Attack.text = baseValue.x.ToString();
        Defence.text = baseValue.y.ToString();
        Health.text = baseValue.z.ToString();

        if (PlayerInfoItems != null && PlayerInfoItems.Count != 0)
        {
            foreach (var item in PlayerInfoItems)
            {
                if (item != null)
                {
                    item.UpdateUI();
                }
            }
        }
    }

    /// <summary>
    /// The info screen closes only when the target HUD opened and cast to its expected type; the
    /// other Open methods below follow the same pattern.
    /// </summary>
    public void OpenAllXiaKe()
    {
        HudXiaKe hudXiaKe= (HudManager.Instance.OpenHud(HudType.HudXiaKe) as HudXiaKe);
        if (hudXiaKe != null)
        {
            _manager.Invoke_Close();
        }
    }

    public void OpenWuXue()
    {
        HudWuXue hudWuXue = (HudManager.Instance.OpenHud(HudType.HudWuXue) as HudWuXue);
        if (hudWuXue != null)
        {
            _manager.Invoke_Close();
        }
    }

    public void OpenEquip()
    {
        HudEquip hudEquip = (HudManager.Instance.OpenHud(HudType.HudEquip) as HudEquip);
        if (hudEquip != null)
        {
            _manager.Invoke_Close();
        }
    }

    public void OpenWuLinDaHui()
    {
        HudIntegralMatch hudIntegralMatch = (HudManager.Instance.OpenHud(HudType.HudIntegralMatch) as HudIntegralMatch);
        if (hudIntegralMatch != null)
        {
            _manager.Invoke_Close();
        }
    }

    public void OpenHuaShanLunJian()
    {
        Hud3vs3Ready hud = (HudManager.Instance.OpenHud(HudType.Hud3vs3Ready) as Hud3vs3Ready);
        if (hud != null)
        {
            _manager.Invoke_Close();
        }
    }


    public void OpenLove()
    {
        HudLove hudLove = (HudManager.Instance.OpenHud(HudType.HudLove) as HudLove);
        if (hudLove != null)
        {
            _manager.Invoke_Close();
        }
    }
   
}
