/*
 * Handles the server replies and sends the requests for the points ladder, PVP awards, team
 * changes, equipment and martial-skill upgrades, and combat-power updates. Most Req* methods save
 * what they asked for in fields and then send an HTTP request. The matching On* handler returns
 * early on a nonzero Result; otherwise it copies the saved values into the cached user data and
 * broadcasts a HUD message. Equipment and martial-skill requests are gated by _reqing* flags, so
 * at most one of each kind is pending at a time. Each successful upgrade calls
 * ReqAttackDefenceHealth, which recomputes the stats and applies them locally at once. Granted
 * awards go through Pvp3VS3TriggerAward, which turns an award table row into items, passes them to
 * ReqAddItems and broadcasts them to the award display.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
using System;

public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// On failure it only clears AwardItem.buttonhasdown, and the success path clears it at the
    /// end, so the claim button is released on both exits. On approval the award's ID is marked
    /// with 1 in pvpinfo.flag, the HUD is told, the items are granted, and an analytics event is
    /// reported. When appr is false, a tip is shown instead.
    /// </summary>
    private void OnRecPVPAward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            AwardItem.buttonhasdown = false;
            return;
        }
        RecPVPAward = msg as RecPVPAward;
        if (RecPVPAward.appr == true)
        {
            PVPAwardsData data = DataManager.PVPAwardsData.GetObject(RecPVPAward.id, true);
            // Creating the dictionary here gives the Add below a dictionary to write into when no
            // flags exist yet.
            if (ProxyUser.Instance.RecPVPInfo.pvpinfo.flag == null)
            {
                ProxyUser.Instance.RecPVPInfo.pvpinfo.flag = new Dictionary<int, int>();
            }
            // Removing the key before adding it keeps Dictionary.Add from throwing when the award
            // was already marked.
            if (ProxyUser.Instance.RecPVPInfo.pvpinfo.flag.ContainsKey(data.ID))
            {
                ProxyUser.Instance.RecPVPInfo.pvpinfo.flag.Remove(data.ID);
            }
            ProxyUser.Instance.RecPVPInfo.pvpinfo.flag.Add(data.ID, 1);
            BroadcastMsg.Instance.Broadcast(MSG_HUD.PVPAWARD_TYPE.ToString());
            Pvp3VS3TriggerAward(data.AwardID, null);
            // eventLabel1 ends up as the name of the last award slot whose item has ItemType 100,
            // and eventLabel2 as the last with ItemType 700. Later slots overwrite earlier ones.
            // For example, if slot 1 is type 100 named A and slot 3 is type 100 named B,
            // eventLabel1 is B. A label stays empty when no slot matches.
            string eventLabel1 = string.Empty;
            string eventLabel2 = string.Empty;
            AwardData awardData = DataManager.GetAwardInfo(data.AwardID);
            NewItemData itemData = null;
            if (awardData.ItemID1 != 0)
            {
                itemData = DataManager.NewItemData.GetObject(awardData.ItemID1, true);
                if (itemData.ItemType == 100)
                {
                    eventLabel1 = itemData.Name;
                }
                else if (itemData.ItemType == 700)
                {
                    eventLabel2 = itemData.Name;
                }
            }
            if (awardData.ItemID2 != 0)
            {
                itemData = DataManager.NewItemData.GetObject(awardData.ItemID2, true);
                if (itemData.ItemType == 100)
                {
                    eventLabel1 = itemData.Name;
                }
                else if (itemData.ItemType == 700)
                {
                    eventLabel2 = itemData.Name;
                }
            }
            if (awardData.ItemID3 != 0)
            {
                itemData = DataManager.NewItemData.GetObject(awardData.ItemID3, true);
                if (itemData.ItemType == 100)
                {
                    eventLabel1 = itemData.Name;
                }
                else if (itemData.ItemType == 700)
                {
                    eventLabel2 = itemData.Name;
                }
            }
            // AwardType 1 reports under the daily event and AwardType 2 under the weekly event;
            // any other type reports nothing. The second argument joins the count-type enum name,
            // a fixed text and data.Num.
            if (data.AwardType == 1)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_DailyAward, ((PvpAwardsNumChineseType)data.PvpAwardsNumType).ToString() + "次数达到" + data.Num + "场", eventLabel1, eventLabel2);
            }
            else if (data.AwardType == 2)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_WeekAward, ((PvpAwardsNumChineseType)data.PvpAwardsNumType).ToString() + "次数达到" + data.Num + "场", eventLabel1, eventLabel2);
            }
        }
        else
        {
            HudTips.Instance.PlayTip("不可领取");
        }
        AwardItem.buttonhasdown = false;
    }

    /// <summary>
    /// Stores the ladder ranking reply as is and lets listeners redraw from RecGetIntegralData.
    /// </summary>
    private void OnRecIntegral(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        Debug.Log("收到PVP积分赛排行榜");
        RecGetIntegralData = msg as RecGetIntegralData;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.INTEGRALRANK_UPDATA.ToString());
    }

    /// <summary>
    /// Result -601001 gets its own tip, and any other failure shows a generic tip that includes the
    /// code. On success, the three ladder team slots are filled with fashion IDs, cards the player
    /// lacks are requested, and the team is resent when the local star levels differ from the
    /// server's.
    /// </summary>
    private void OnRecUserIntegralData(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -601001)
            {
                HudTips.Instance.PlayTip("游戏已在另一设备登录");
            }
            else
            {
                HudTips.Instance.PlayTip("未知错误:" + msg.Result);
            }
            return;
        }
        RecGetUserIntegralData = msg as RecGetUserIntegralData;
        // Without a reply, info or Card1, nothing is filled in or broadcast;
        // RecGetUserIntegralData still holds the value just assigned.
        if(RecGetUserIntegralData == null || RecGetUserIntegralData.info == null || RecGetUserIntegralData.info.Card1 == null)
        {
            return;
        }
        // A slot with CardId 0 is empty and is skipped. Weapon and skin IDs are set before the
        // broadcast so listeners read the filled slots.
        if (RecGetUserIntegralData.info.Card1.CardId != 0)
        {
            RecGetUserIntegralData.info.Card1.WeaponId = GetCurrectFashionId(RecGetUserIntegralData.info.Card1.CardId, ItemType.Weapon);
            RecGetUserIntegralData.info.Card1.SkinId = GetCurrectFashionId(RecGetUserIntegralData.info.Card1.CardId, ItemType.Skin);
        }
        if (RecGetUserIntegralData.info.Card2.CardId != 0)
        {
            RecGetUserIntegralData.info.Card2.WeaponId = GetCurrectFashionId(RecGetUserIntegralData.info.Card2.CardId, ItemType.Weapon);
            RecGetUserIntegralData.info.Card2.SkinId = GetCurrectFashionId(RecGetUserIntegralData.info.Card2.CardId, ItemType.Skin);
        }
        if (RecGetUserIntegralData.info.Card3.CardId != 0)
        {
            RecGetUserIntegralData.info.Card3.WeaponId = GetCurrectFashionId(RecGetUserIntegralData.info.Card3.CardId, ItemType.Weapon);
            RecGetUserIntegralData.info.Card3.SkinId = GetCurrectFashionId(RecGetUserIntegralData.info.Card3.CardId, ItemType.Skin);
        }
		BroadcastMsg.Instance.Broadcast(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString());
		// A card counts as missing when it is absent from Cards or its stored value is 0 or less;
		// ReqGetCard is then called with the star level the server reported.
		if (RecGetUserIntegralData.info.Card1.CardId != 0)
		{
			if (!RecLogin.UserInfo.Cards.ContainsKey(RecGetUserIntegralData.info.Card1.CardId) || RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card1.CardId] <= 0)
			{
				ReqGetCard(RecGetUserIntegralData.info.Card1.CardId, RecGetUserIntegralData.info.Card1.CardStar, true);
			}
		}
		if (RecGetUserIntegralData.info.Card2.CardId != 0)
		{
			if (!RecLogin.UserInfo.Cards.ContainsKey(RecGetUserIntegralData.info.Card2.CardId) || RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card2.CardId] <= 0)
			{
				ReqGetCard(RecGetUserIntegralData.info.Card2.CardId, RecGetUserIntegralData.info.Card2.CardStar, true);
			}
		}
		if (RecGetUserIntegralData.info.Card3.CardId != 0)
		{
			if (!RecLogin.UserInfo.Cards.ContainsKey(RecGetUserIntegralData.info.Card3.CardId) || RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card3.CardId] <= 0)
			{
				ReqGetCard(RecGetUserIntegralData.info.Card3.CardId, RecGetUserIntegralData.info.Card3.CardStar, true);
			}
		}
		// Each used slot is rebuilt with the locally stored star, and any mismatch with the
		// server's star triggers one team resend. For example, if the server reports Card2 at star
		// 3 and Cards holds 4, card2.CardStar becomes 4 and ReqJiFenShaiChangeMember is sent.
		// Empty slots keep a default CardInfo.
		bool starsChanged = false;
		CardInfo card = new CardInfo();
		CardInfo card2 = new CardInfo();
		CardInfo card3 = new CardInfo();
		if (RecGetUserIntegralData.info.Card1.CardId != 0)
		{
			if (RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card1.CardId] != RecGetUserIntegralData.info.Card1.CardStar)
			{
				starsChanged = true;
			}
			card.CardId = RecGetUserIntegralData.info.Card1.CardId;
			card.CardStar = RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card1.CardId];
		}
		if (RecGetUserIntegralData.info.Card2.CardId != 0)
		{
			if (RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card2.CardId] != RecGetUserIntegralData.info.Card2.CardStar)
			{
				starsChanged = true;
			}
			card2.CardId = RecGetUserIntegralData.info.Card2.CardId;
			card2.CardStar = RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card2.CardId];
		}
		if (RecGetUserIntegralData.info.Card3.CardId != 0)
		{
			if (RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card3.CardId] != RecGetUserIntegralData.info.Card3.CardStar)
			{
				starsChanged = true;
			}
			card3.CardId = RecGetUserIntegralData.info.Card3.CardId;
			card3.CardStar = RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card3.CardId];
		}
		if (starsChanged)
		{
			ReqJiFenShaiChangeMember(card, card2, card3);
		}
    }

    /// <summary>
    /// Only an approved reply changes anything. The price comes from row 0 of JiFengShopData. If
    /// Util.CanBuy rejects it, nothing is changed or broadcast.
    /// </summary>
    private void OnRecResetIntegralShop(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecResetIntegralShop = msg as RecResetIntegralShop;
        if (RecResetIntegralShop.appr == true)
        {
            if(DataManager.JiFengShopData == null)
            {
                return;
            }
            if (!Util.CanBuy(0, DataManager.JiFengShopData[0].ResetPrice))
            {
                return;
            }
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                // A new empty flag dictionary clears every purchase mark in the cached points
                // data.
                ProxyUser.Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();
            }
            // Gems are deducted on the client to match the server, so the reply must be handled
            // only once per reset.
            GameStaticData.Instance.GemSize -= DataManager.JiFengShopData[0].ResetPrice;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.RESET_INTEGRALSHOP.ToString());
        }
    }

    /// <summary>
    /// Caches the battle report reply and tells listeners to refresh from RecIntegralZhanBao.
    /// </summary>
    private void OnRecIntegralZhanBao(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecIntegralZhanBao = msg as RecIntegralZhanBao;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.INTEGRALZHANBAO_UPDATA.ToString());
    }

    /// <summary>
    /// The rank award is granted only when code is 1; Util.ReturnIntegralRankAwardID maps the rank
    /// to an award ID. The tier award request is sent whatever the code, so a rank award reply
    /// always leads to a tier award reply.
    /// </summary>
    private void OnRecIntegralRankAward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecIntegralRankAward = msg as RecIntegralRankAward;
        if(RecIntegralRankAward.code == 1)
        {
            int awardId = Util.ReturnIntegralRankAwardID(RecIntegralRankAward.rank);
            Pvp3VS3TriggerAward(awardId, null);
        }
        ReqIntegralDuanWeiAward req = new ReqIntegralDuanWeiAward();
        req.HttpRequest();
    }

    /// <summary>
    /// An approved reply looks up the tier row by the returned point value, builds its icon and
    /// level-text texture paths under Textures/DuanWei/INTEGRAL, and shows the tier award with that
    /// tip.
    /// </summary>
    private void OnRecIntegralDuanWeiAward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecIntegralDuanWeiAward = msg as RecIntegralDuanWeiAward;
        if(RecIntegralDuanWeiAward.appr == true)
        {
            ParagraphData paragraph = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, RecIntegralDuanWeiAward.point);
            string paragraph_texname = ResourceType.Textures.ToString() + "/DuanWei/INTEGRAL/" + paragraph.IconName;
            string paragraph_jibietexname = ResourceType.Textures.ToString() + "/DuanWei/INTEGRAL/Text/" + paragraph.LevelStar;
            AwardTipStruct awardtip = new AwardTipStruct(paragraph_texname, paragraph_jibietexname, "当前段位", paragraph.AwardName, "段位越高奖励越好，排名前100名有额外奖励", (int)paragraph.ItemQuality);
            Pvp3VS3TriggerAward(paragraph.AwardID, awardtip);
        }
    }

    /// <summary>
    /// The three cards are kept in ReqPvpCardInfos, in slot order 0 to 2, so OnPvpChangeMember can
    /// apply them on success. All three must be non-null because their fields are read here.
    /// </summary>
    public void ReqPvpChangeMember(CardInfo card1, CardInfo card2, CardInfo card3)
    {
        ReqPvpCardInfos = new List<CardInfo>();
        ReqPvpCardInfos.Add(card1);
        ReqPvpCardInfos.Add(card2);
        ReqPvpCardInfos.Add(card3);
        ReqPvpChangeMember req = new ReqPvpChangeMember();
        req.Card1 = card1.CardId;
        req.Card1Star = card1.CardStar;
        req.Card2 = card2.CardId;
        req.Card2Star = card2.CardStar;
        req.Card3 = card3.CardId;
        req.Card3Star = card3.CardStar;
        req.HttpRequest();
    }

    public void OnPvpChangeMember(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // Replaces the cached PVP team with the CardInfo objects from the last ReqPvpChangeMember
        // call.
        RecPVPInfo.pvpinfo.card1 = ReqPvpCardInfos[0];
        RecPVPInfo.pvpinfo.card2 = ReqPvpCardInfos[1];
        RecPVPInfo.pvpinfo.card3 = ReqPvpCardInfos[2];
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString());
    }

    /// <summary>
    /// The new team IDs are sent first. Then each nonzero BattleCards entry that is not among the
    /// three new IDs is taken out of battle. For its index 0, 1 or 2, the new card in that slot is
    /// put in, if nonzero. For example, with BattleCards [5,7,0] and new cards 5,9,0, card 7 is
    /// taken out and card 9 is put in. These calls go out without waiting for the team reply.
    /// </summary>
    public void ReqSingleChangeMember(CardInfo card1, CardInfo card2, CardInfo card3)
    {
		ReqSingleCardInfos = new List<CardInfo>();
		ReqSingleCardInfos.Add(card1);
		ReqSingleCardInfos.Add(card2);
		ReqSingleCardInfos.Add(card3);
		ReqSingleChangeMember req = new ReqSingleChangeMember();
		req.CurCard1 = card1.CardId;
		req.CurCard2 = card2.CardId;
		req.CurCard3 = card3.CardId;
		req.HttpRequest();

        List<byte> addIndex = new List<byte>();
        List<int> removeIndex = new List<int>();

        for (int i = 0; i < RecLogin.UserInfo.BattleCards.Count; ++i)
        {
            if (RecLogin.UserInfo.BattleCards[i] != 0
                && req.CurCard1 != RecLogin.UserInfo.BattleCards[i]
                && req.CurCard2 != RecLogin.UserInfo.BattleCards[i]
                && req.CurCard3 != RecLogin.UserInfo.BattleCards[i])
            {
                removeIndex.Add(i);
                // Card IDs are cast to byte for the out-of-battle call, so they are expected to
                // fit in 0–255.
                addIndex.Add((byte)RecLogin.UserInfo.BattleCards[i]);
            }
        }

        for (var i = 0; i < addIndex.Count; ++i)
        {
            ReqGoToBattle(false, addIndex[i]);
        }

        // A removed index above 2 has no matching new slot, so nothing is put in for it.
        for(var i = 0; i < removeIndex.Count; ++i)
        {
            if (removeIndex[i] == 0 && req.CurCard1 != 0)
            {
                ReqGoToBattle(true, req.CurCard1);
            }
            else if (removeIndex[i] == 1 && req.CurCard2 != 0)
            {
                ReqGoToBattle(true, req.CurCard2);
            }
            else if (removeIndex[i] == 2 && req.CurCard3 != 0)
            {
                ReqGoToBattle(true, req.CurCard3);
            }
        }
        
	}
    /// <summary>
    /// Unlike the PVP and ladder handlers, a failure here broadcasts CHANGE_MEMBER_FAILED. Success
    /// copies only the card IDs into CurCard1–3.
    /// </summary>
    public void OnSingleGameChangeMember(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_FAILED.ToString());
            return;
        }
        RecLogin.UserInfo.CurCard1 = ReqSingleCardInfos[0].CardId;
        RecLogin.UserInfo.CurCard2 = ReqSingleCardInfos[1].CardId;
        RecLogin.UserInfo.CurCard3 = ReqSingleCardInfos[2].CardId;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString());
    }

    /// <summary>
    /// Used both by the UI and by OnRecUserIntegralData after a star mismatch. The saved list lets
    /// OnJiFenShaiChangeMember apply exactly what was sent.
    /// </summary>
    public void ReqJiFenShaiChangeMember(CardInfo card1, CardInfo card2, CardInfo card3)
    {
        ReqJiFenShaiCardInfos = new List<CardInfo>();
        ReqJiFenShaiCardInfos.Add(card1);
        ReqJiFenShaiCardInfos.Add(card2);
        ReqJiFenShaiCardInfos.Add(card3);

        ReqJiFenShaiChangeMember req = new ReqJiFenShaiChangeMember();
        req.Card1 = card1.CardId;
        req.Card1Star = card1.CardStar;
        req.Card2 = card2.CardId;
        req.Card2Star = card2.CardStar;
        req.Card3 = card3.CardId;
        req.Card3Star = card3.CardStar;
        req.HttpRequest();
    }

    public void OnJiFenShaiChangeMember(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // The ladder slots are replaced by the CardInfo objects that were sent, so the weapon and
        // skin IDs filled in earlier are not carried over.
        RecGetUserIntegralData.info.Card1 = ReqJiFenShaiCardInfos[0];
        RecGetUserIntegralData.info.Card2 = ReqJiFenShaiCardInfos[1];
        RecGetUserIntegralData.info.Card3 = ReqJiFenShaiCardInfos[2];

        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString());
    }

    /// <summary>
    /// Collects up to three (item, count) pairs whose count is nonzero. Two slots with the same
    /// item ID make Dictionary.Add throw. ReqAddItems takes the dictionary by ref, and the list is
    /// rebuilt from what it holds after that call, so the broadcast shows the post-call contents.
    /// awardtip may be null.
    /// </summary>
    public void Pvp3VS3TriggerAward(int awardId, AwardTipStruct awardtip)
    {
        List<NewItemStruct> awardItems = new List<NewItemStruct>();
        AwardData awardData = DataManager.GetAwardInfo(awardId);
        if (awardData.ItemNum1 != 0)
        {
            awardItems.Add(new NewItemStruct(awardData.ItemID1, awardData.ItemNum1));
        }
        if (awardData.ItemNum2 != 0)
        {
            awardItems.Add(new NewItemStruct(awardData.ItemID2, awardData.ItemNum2));
        }
        if (awardData.ItemNum3 != 0)
        {
            awardItems.Add(new NewItemStruct(awardData.ItemID3, awardData.ItemNum3));
        }
        Dictionary<int, int> awardItem = new Dictionary<int, int>();
        for (int i = 0; i < awardItems.Count; ++i)
        {
            awardItem.Add(awardItems[i].id, awardItems[i].num);
        }
        ReqAddItems(ref awardItem);
        awardItems = new List<NewItemStruct>();
        foreach (KeyValuePair<int, int> kvp in awardItem)
        {
            NewItemStruct item = new NewItemStruct(kvp.Key, kvp.Value);
            awardItems.Add(item);
        }
        Broadcast.BroadcastMsg.Instance.Broadcast<List<NewItemStruct>, AwardTipStruct>(MSG_HUD.HUD_Awards.ToString(), awardItems, awardtip);
    }

    /// <summary>
    /// Blocked while any equipment request is pending. The target level is the current level plus
    /// one (4 becomes 5) and is saved for OnEquipUpgradeLevel.
    /// </summary>
    public void ReqEquipUpgradeLevel(int equipId)
    {
        if (_reqingEquipStep || _reqingEquipUpgradeLevel)
        {
            return;
        }
        if (!RecLogin.UserInfo.Equip.ContainsKey(equipId))
        {
            Debug.LogError("没有找到对应的装备");
            return;
        }
        ReqEquipUpgradeLevel req = new ReqEquipUpgradeLevel();
        req.EquipId = equipId;
        _reqEquipUpgradeId = req.EquipId;
        _reqEquipUpgradeLevel = RecLogin.UserInfo.Equip[req.EquipId] + 1;
        _reqingEquipUpgradeLevel = true;
        req.HttpRequest();
    }

    /// <summary>
    /// The pending flag is cleared before the result check, so a failed reply also unblocks later
    /// equipment requests.
    /// </summary>
    public void OnEquipUpgradeLevel(RecWebBase msg)
    {
        _reqingEquipUpgradeLevel = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        if (RecLogin.UserInfo.Equip.ContainsKey(_reqEquipUpgradeId))
        {
            RecLogin.UserInfo.Equip[_reqEquipUpgradeId] = _reqEquipUpgradeLevel;
        }
        else
        {
            Debug.LogError("没有找到对应的装备");
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.EQUIP_UPGRADE_LEVEL_SUCCESS.ToString());
        // Upgrading changes stats, so the stats are recomputed, sent and applied locally right
        // away.
        ReqAttackDefenceHealth(false, true);
        UserStatistics.AddStatistics(UserStatisticsType.EquipUpgrade, 1, 0);
		EquipData equipData = DataManager.EquipData.GetObject(_reqEquipUpgradeId, true);
		if(equipData != null)
		{
			CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Weapon_Upgrade, ((EquipChineseType)equipData.EquipType).ToString() + "_" + _reqEquipUpgradeLevel.ToString(), string.Empty, string.Empty);
		}
	}

    /// <summary>
    /// A step-up is encoded as the next equipment ID. For example, 3001 becomes 3002, and the reply
    /// handler moves the level from the old ID to that new ID.
    /// </summary>
    public void ReqEquipStep(int equipId)
    {
        if (_reqingEquipStep || _reqingEquipUpgradeLevel)
        {
            return;
        }
        if (!RecLogin.UserInfo.Equip.ContainsKey(equipId))
        {
            Debug.LogError("没有找到对应的装备");
            return;
        }
        ReqEquipUpgradeStep req = new ReqEquipUpgradeStep();
        req.EquipId = equipId;
        _reqEquipStepOldId = req.EquipId;
        _reqEquipStepId = req.EquipId + 1;
        _reqingEquipStep = true;
        req.HttpRequest();
    }

    /// <summary>
    /// The old ID's level moves to the new ID, and the old ID is removed. A missing old ID gives
    /// level 1. If the new ID already exists, its own level is kept.
    /// </summary>
    public void OnEquipStep(RecWebBase msg)
    {
        _reqingEquipStep = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        int equipLelve = 1;
        if (RecLogin.UserInfo.Equip.ContainsKey(_reqEquipStepOldId))
        {
            equipLelve = RecLogin.UserInfo.Equip[_reqEquipStepOldId];
            RecLogin.UserInfo.Equip.Remove(_reqEquipStepOldId);
        }
        if (!RecLogin.UserInfo.Equip.ContainsKey(_reqEquipStepId))
        {
            RecLogin.UserInfo.Equip.Add(_reqEquipStepId, equipLelve);
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.EQUIP_UPGRADE_STEP_SUCCESS.ToString());
        ReqAttackDefenceHealth(false, true);
		UserStatistics.AddStatistics(UserStatisticsType.EquipStep, 1, 0);
		EquipData equipData = DataManager.EquipData.GetObject(_reqEquipStepId, true);
		if(equipData != null)
		{
			CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Weapon_Upstar, ((EquipChineseType)equipData.EquipType).ToString() + "_" + ((QUALITY_CHINESE_EMUM)equipData.Quality).ToString() , string.Empty, string.Empty);
		}
	}
    
    #region 武功
    /// <summary>
    /// Blocked while any martial-skill request is pending. With isOneKey, the target level is the
    /// table's UpgradeLvLimit; otherwise it is the current level plus one.
    /// </summary>
    public void ReqWuGongUpgradeLevel(int wuGongId, bool isOneKey)
    {
        if (_reqingWuGongStep || _reqingWuGongUpgradeLevel)
        {
            return;
        }
        if (!RecLogin.UserInfo.WuGong.ContainsKey(wuGongId))
        {
            Debug.LogError("没有找到对应的武学");
            return;
        }
        ReqWuGongUpgradeLevel req = new ReqWuGongUpgradeLevel();
        req.WuGongId = wuGongId;
        req.IsOneKey = isOneKey;
        _reqingWuGongUpgradeLveelOneKey = isOneKey;
        _reqWuGongUpgradeId = req.WuGongId;
        _reqWuGongUpgradeOldId = wuGongId;
        if (isOneKey)
        {
            WuGongData wuGongData = DataManager.WuGongData.GetObject(wuGongId, true);
            _reqWuGongUpgradeLevel = wuGongData.UpgradeLvLimit;
        }
        else
        {
            _reqWuGongUpgradeLevel = RecLogin.UserInfo.WuGong[req.WuGongId] + 1;
        }
        _reqingWuGongUpgradeLevel = true;
        req.HttpRequest();
    }

    /// <summary>
    /// The pending flag is cleared first, so a failure unblocks later martial-skill requests.
    /// </summary>
    public void OnWuGongUpgradeLevel(RecWebBase msg)
    {
        _reqingWuGongUpgradeLevel = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        int levelUpCount = 0;
        if (RecLogin.UserInfo.WuGong.ContainsKey(_reqWuGongUpgradeId))
        {
            // levelUpCount is the number of levels gained; raising level 3 to a limit of 10 counts
            // 7 in the statistics.
            levelUpCount = _reqWuGongUpgradeLevel - RecLogin.UserInfo.WuGong[_reqWuGongUpgradeId];
            RecLogin.UserInfo.WuGong[_reqWuGongUpgradeId] = _reqWuGongUpgradeLevel;
            // 将武功一键放入缓存
            if (_reqingWuGongUpgradeLveelOneKey && !ProxyUser.Instance.RecLogin.UserInfo.WuGongOneKeyMax.Contains(_reqWuGongUpgradeId / 100))
            {
                ProxyUser.Instance.RecLogin.UserInfo.WuGongOneKeyMax.Add(_reqWuGongUpgradeId / 100);
            }

            WuGongData wugongData = DataManager.WuGongData.GetObject(_reqWuGongUpgradeId, true);
            if(wugongData != null)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WuGong_Upgrade, wugongData.Name + "_" + _reqWuGongUpgradeLevel, string.Empty, string.Empty);
            }
        }
        else
        {
            Debug.LogError("没有找到对应的武学");
        }
        BroadcastMsg.Instance.Broadcast<bool>(MSG_HUD.WUGONG_UPGRADE_LEVEL_SUCCESS.ToString(), _reqingWuGongUpgradeLveelOneKey);
        ReqAttackDefenceHealth(false, true);
        UserStatistics.AddStatistics(UserStatisticsType.WuXueUpgrade, levelUpCount, 0);
    }

    /// <summary>
    /// IDs sharing the same value of ID/100*100 form one series. If the player owns a higher ID in
    /// the requested series, that ID is stepped instead. For example, a request for 20101 while
    /// owning 20103 steps 20103, with target 20104. The first higher match in dictionary order
    /// wins. Both branches set the target to ID+1.
    /// </summary>
    public void ReqWuGongStep(int wuGongId, bool isOneKey, bool costMoney = true)
    {
        if (_reqingWuGongStep || _reqingWuGongUpgradeLevel)
        {
            return;
        }

        // 如果上阶武功已经有了，就升级上阶武功，否则可以进行升阶操作
        foreach(KeyValuePair<int, int> data in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
        {
            if(data.Key / 100 * 100 == wuGongId / 100 * 100 && wuGongId < data.Key)
            {
                wuGongId = data.Key;
                break;
            }
        }
        
        ReqWuGongUpgradeStep req = new ReqWuGongUpgradeStep();
        req.WuGongId = wuGongId;
        req.IsOneKey = isOneKey;
        req.CostMoney = costMoney;
        _reqingWuGongStepOneKey = isOneKey;
        _reqWuGongStepOldId = req.WuGongId;
        if (isOneKey)
        {
            _reqWuGongStepId = req.WuGongId + 1;
        }
        else
        {
            _reqWuGongStepId = req.WuGongId + 1;
        }
        _reqingWuGongStep = true;
        req.HttpRequest();
    }

    /// <summary>
    /// The step-up moves the old level to the new ID. The indexer write then also overwrites the
    /// level of a new ID that already existed. An equipped skill of the same series is replaced by
    /// the new ID.
    /// </summary>
    public void OnWuGongStep(RecWebBase msg)
    {
        _reqingWuGongStep = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        int wuxueLevel = 1;
        if (RecLogin.UserInfo.WuGong.ContainsKey(_reqWuGongStepOldId))
        {
            wuxueLevel = RecLogin.UserInfo.WuGong[_reqWuGongStepOldId];
            RecLogin.UserInfo.WuGong.Remove(_reqWuGongStepOldId);
        }

        if (!RecLogin.UserInfo.WuGong.ContainsKey(_reqWuGongStepId))
        {
            RecLogin.UserInfo.WuGong.Add(_reqWuGongStepId, wuxueLevel);
        }

        RecLogin.UserInfo.WuGong[_reqWuGongStepId] = wuxueLevel;

        // 如果已经装配的武学中有该武学序列的武学就自动升级武学
        for(int i = 0; i < RecLogin.UserInfo.EquipedWuGong.Count; ++i)
        {
            if((RecLogin.UserInfo.EquipedWuGong[i] / 100 * 100) == (_reqWuGongStepId / 100 * 100))
            {
                RecLogin.UserInfo.EquipedWuGong[i] = _reqWuGongStepId;
                break;
            }
        }

        bool isGetWuGong = false;
        BroadcastMsg.Instance.Broadcast<bool>(MSG_HUD.WUGONG_UPGRADE_STEP_SUCCESS.ToString(), _reqingWuGongStepOneKey);
        ReqAttackDefenceHealth(false, true);
        // 打开获取武功界面
        WuGongData wuGongData = DataManager.WuGongData.GetObject(_reqWuGongStepId, true);
        // Step 1 means a newly obtained skill. It is equipped automatically when slots remain
        // below both Common.WuGongEquipMaxCount and the owned count and it is not yet equipped. It
        // is then either queued for the unlock display or shown at once.
        if (wuGongData.Step == 1)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.Count != 0 && ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count < Common.WuGongEquipMaxCount
            && ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count < ProxyUser.Instance.RecLogin.UserInfo.WuGong.Count
            && !ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Contains(_reqWuGongStepId))
            {
                // 获得新武功的武功状态改为在状态
                ReqWuGongChange(_reqWuGongStepId, true);
            }
            isGetWuGong = true;
            // While _handleWuGongEnterQueue is set, the skill waits in ShowUnlockWuGongDatas;
            // otherwise the HUD opens now and any queued copy is dropped.
            if (_handleWuGongEnterQueue)
            {
                if (!ShowUnlockWuGongDatas.Contains(wuGongData))
                {
                    ShowUnlockWuGongDatas.Add(wuGongData);
                }
            }
            else
            {
                HudGetWuGong hudGetWugong = HudManager.Instance.OpenHud(HudType.HudGetWuGong, false, null, true) as HudGetWuGong;
                if (hudGetWugong != null)
                {
                    hudGetWugong.SetData(wuGongData, null);
                }
                if (ShowUnlockWuGongDatas.Contains(wuGongData))
                {
                    ShowUnlockWuGongDatas.Remove(wuGongData);
                }
            }
			// 获取武学埋点
			CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WuGong_Get, wuGongData.Name, string.Empty, string.Empty);
            if (this.RecLogin.UserInfo.WuGong != null && this.RecLogin.UserInfo.WuGong.Count > 0)
            {
                UserStatistics.AddStatistics(UserStatisticsType.GetWuGong, this.RecLogin.UserInfo.WuGong.Count, 0, TaskAchieveType.Normal, true);
            }
        }
		else
		{
			// 突破武学埋点
			CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WuGong_Upstar, wuGongData.Name + "_" + ((QUALITY_CHINESE_EMUM)wuGongData.Quality).ToString(), string.Empty, string.Empty);
		}

        // 如果此武学是一件满阶了的就自动升级
        if (ProxyUser.Instance.RecLogin.UserInfo.WuGongOneKeyMax.Contains(_reqWuGongStepId / 100))
        {
            ReqWuGongUpgradeLevel(_reqWuGongStepId, true);
        }
        if (!isGetWuGong)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.WuXueStep, 1, 0);
        }
        // The queueing switch is reset after every reply, so it applies to one response only.
        _handleWuGongEnterQueue = false;
    }

    /// <summary>
    /// Saves the ID and the equip choice for OnWuGongChange, which applies them only if the reply
    /// succeeds.
    /// </summary>
    public void ReqWuGongChange(int wuGongId, bool use)
    {
        ReqChangeWuGong req = new ReqChangeWuGong();
        req.WuGongId = wuGongId;
        req.IsEquip = use;
        _reqChangingWuGongId = req.WuGongId;
        _reqChangingWuGongIsEquip = req.IsEquip;
        req.HttpRequest();
    }

    public void OnWuGongChange(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The Contains checks keep EquipedWuGong free of duplicates and make a remove of an
        // unequipped ID do nothing.
        if (_reqChangingWuGongIsEquip)
        {
            if (!RecLogin.UserInfo.EquipedWuGong.Contains(_reqChangingWuGongId))
            {
                RecLogin.UserInfo.EquipedWuGong.Add(_reqChangingWuGongId);
            }
        }
        else
        {
            if (RecLogin.UserInfo.EquipedWuGong.Contains(_reqChangingWuGongId))
            {
                RecLogin.UserInfo.EquipedWuGong.Remove(_reqChangingWuGongId);
            }
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WUXUE_CHANGCE_WUXUE_EQUIP.ToString());
    }

    #endregion
    #region 战力

    /// <summary>
    /// CalculateMeasurements returns attack, defence and health as x, y and z, which are saved in
    /// _reqMeasurements. The request is sent only when httpRequest is true.
    /// OnAttackDefenceHealth(null) always runs, so the local stats update without waiting for the
    /// server.
    /// </summary>
    public ReqAttackDefenceHealth ReqAttackDefenceHealth(bool netWork = false, bool httpRequest = true)
    {
        ReqAttackDefenceHealth req = new ReqAttackDefenceHealth();
        Vector3 measurements = CalculateMeasurements(UserId, RecLogin.UserInfo.Lv, 0);
        req.Attack = (int)measurements.x;
        req.Defence = (int)measurements.y;
        req.Health = (int)measurements.z;
        req.CombatPower = Common.CalculateFightingCapacity(req.Attack, req.Defence, req.Health);
        req.Lv = RecLogin.UserInfo.Lv;
        req.ForceReq = true;
        _reqMeasurements = measurements;
        req.MustWebServer = netWork;
        if (httpRequest)
        {
            req.HttpRequest();
        }
        OnAttackDefenceHealth(null);
        return req;
    }

    /// <summary>
    /// Result -104001 shows the blacklist tip. On success, the combat power is computed from the
    /// cached stats and from _reqMeasurements, and the new stats are stored. The broadcast happens
    /// only if one of the three stats changed; for example, going from (100,50,1000) to
    /// (110,50,1000) sends both powers.
    /// </summary>
    public void OnAttackDefenceHealth(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
			if (msg.Result == -104001)
			{
				HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.CP]);
			}
            return;
        }
        Vector3 measurements = new Vector3(RecLogin.UserInfo.Attack, RecLogin.UserInfo.Defence, RecLogin.UserInfo.Health);
        int oldCombatPower = Common.CalculateFightingCapacity((int)measurements.x, (int)measurements.y, (int)measurements.z);
        int newCombatPower = Common.CalculateFightingCapacity((int)_reqMeasurements.x, (int)_reqMeasurements.y, (int)_reqMeasurements.z);
        RecLogin.UserInfo.Attack = (int)_reqMeasurements.x;
        RecLogin.UserInfo.Defence = (int)_reqMeasurements.y;
        RecLogin.UserInfo.Health = (int)_reqMeasurements.z;
        if (measurements != new Vector3(RecLogin.UserInfo.Attack, RecLogin.UserInfo.Defence, RecLogin.UserInfo.Health))
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), oldCombatPower, newCombatPower);    
        }
    }
    #endregion
}
