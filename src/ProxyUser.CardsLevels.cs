/*
 * Handles card slot ordering, attack/defence/health totals, level progress and several server
 * round trips for the player proxy. Requests such as the shop purchase, level pass and battle
 * line-up change store what they asked for in fields (pending gift bag, level ID with a predicted
 * StageInfo, battle card and flag). Their On... handlers read those fields once a reply arrives
 * whose Result is not a failure, apply the change to RecLogin.UserInfo or a cached reply, and
 * broadcast a HUD message. Stat helpers return Vector3 values with x as attack, y as defence and z
 * as health, built from DataManager tables and the logged-in user's data. Each pending field holds
 * one value, so a second request of the same kind sent before the first reply overwrites it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="cardInfos"></param>
    /// <returns></returns>
    private Dictionary<int, CardInfo> SortCardInfos(List<CardInfo> cardInfos, byte card1Id, byte card2Id, byte card3Id)
    {
        // Returns a dictionary keyed 1 to 3 by matching each card's CardId against card1Id,
        // card2Id and card3Id, so slot n holds the card whose ID equals the nth ID wherever it
        // sits in the list. Null entries and cards matching none of the IDs are left out, so the
        // result can have fewer than three entries. Dictionary.Add throws if two cards match the
        // same slot, and the caller's list is reordered in place.
        Dictionary<int, CardInfo> dic = new Dictionary<int, CardInfo>();

        CardInfo card = null;

        for (int i = 0; i < cardInfos.Count; i++)
        {
            // Exchange sort into ascending CardId: for each position i, any later card with a
            // smaller ID is swapped in. Example: IDs 3,1,2 become 1,3,2 after i=0 and 1,2,3 after
            // i=1. Null entries are never compared, so they keep their positions.
            for (int j = i; j < cardInfos.Count; j++)
            {
                if (cardInfos[i] != null && cardInfos[j] != null && cardInfos[i].CardId > cardInfos[j].CardId)
                {
                    card = cardInfos[i];
                    cardInfos[i] = cardInfos[j];
                    cardInfos[j] = card;
                }
            }
        }

        // Because of the else-if chain, a card whose ID equals more than one of the three IDs
        // fills only the lowest-numbered slot.
        for (int i = 0; i < cardInfos.Count; i++)
        {
            if (cardInfos[i] != null && cardInfos[i].CardId == card1Id)
            {
                dic.Add(1, cardInfos[i]);
            }
            else if (cardInfos[i] != null && cardInfos[i].CardId == card2Id)
            {
                dic.Add(2, cardInfos[i]);
            }
            else if (cardInfos[i] != null && cardInfos[i].CardId == card3Id)
            {
                dic.Add(3, cardInfos[i]);
            }
        }

        return dic;
    }

    /// <summary>
    /// Reorders RecLogin.UserInfo.Cards (card ID to star count) by each card's Level from
    /// DataManager.CardData, lowest first. It copies keys and values into parallel lists, sorts
    /// them together, and re-adds every pair to the cleared dictionary. A null Cards is replaced by
    /// an empty dictionary, so Cards is non-null afterwards.
    /// </summary>
    public void SortUserInfoCards()
    {
        if (RecLogin.UserInfo.Cards == null)
        {
            RecLogin.UserInfo.Cards = new Dictionary<byte, int>();
        }

        List<byte> keyList = new List<byte>();
        List<int> valueList = new List<int>();
        foreach (KeyValuePair<byte, int> kvp in RecLogin.UserInfo.Cards)
        {
            keyList.Add(kvp.Key);
            valueList.Add(kvp.Value);
        }

        byte tempKey = 0;
        int tempValue = 0;

        // For every i the inner loop scans all j from zero and swaps whenever i's level is lower
        // than j's; this double pass ends in ascending level order. Example: levels 1,2 become 2,1
        // at i=0 and 1,2 again at i=1. Keys and values swap together, so each star count stays
        // with its card.
        for (int i = 0; i < keyList.Count; i++)
        {
            for (int j = 0; j < keyList.Count; j++)
            {
                if (DataManager.CardData.GetObject((int)keyList[i]).Level < DataManager.CardData.GetObject((int)keyList[j]).Level)
                {
                    tempKey = keyList[i];
                    keyList[i] = keyList[j];
                    keyList[j] = tempKey;

                    tempValue = valueList[i];
                    valueList[i] = valueList[j];
                    valueList[j] = tempValue;
                }
            }
        }

        // Clearing and refilling keeps the same dictionary instance, so anything already holding a
        // reference to Cards sees the new contents.
        RecLogin.UserInfo.Cards.Clear();

        for (int i = 0; i < keyList.Count; i++)
        {
            RecLogin.UserInfo.Cards.Add(keyList[i], valueList[i]);
        }
    }

    /// <summary>
    /// 排序PVP对方阵容
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, CardInfo> SortPvpCardInfos()
    {
        // Builds slots 1 to 3 for the PVP opponent's line-up. pvpinfo.card1 to card3 must all be
        // non-null because their CardId is read directly, and slot n always maps back to cardn.
        List<CardInfo> cardInfos = new List<CardInfo> { RecPVPInfo.pvpinfo.card1, RecPVPInfo.pvpinfo.card2, RecPVPInfo.pvpinfo.card3 };

        return SortCardInfos(cardInfos, RecPVPInfo.pvpinfo.card1.CardId, RecPVPInfo.pvpinfo.card2.CardId, RecPVPInfo.pvpinfo.card3.CardId);
    }

    /// <summary>
    /// Same slot mapping for Card1 to Card3 of the cached integral data reply; all three must be
    /// non-null.
    /// </summary>
    public Dictionary<int, CardInfo> SortJiFenShaiCardInfos()
    {
        List<CardInfo> cardInfos = new List<CardInfo> { RecGetUserIntegralData.info.Card1, RecGetUserIntegralData.info.Card2, RecGetUserIntegralData.info.Card3 };

        return SortCardInfos(cardInfos, RecGetUserIntegralData.info.Card1.CardId, RecGetUserIntegralData.info.Card2.CardId, RecGetUserIntegralData.info.Card3.CardId);
    }

    /// <summary>
    /// Same slot mapping for the user's CurCard1 to CurCard3, looked up through GetCardInfo; any
    /// null lookup result is simply absent from the dictionary.
    /// </summary>
    public Dictionary<int, CardInfo> SortLevelCardInfos()
    {
        List<CardInfo> cardInfos = new List<CardInfo> { GetCardInfo(RecLogin.UserInfo.CurCard1), GetCardInfo(RecLogin.UserInfo.CurCard2), GetCardInfo(RecLogin.UserInfo.CurCard3) };

        return SortCardInfos(cardInfos, RecLogin.UserInfo.CurCard1, RecLogin.UserInfo.CurCard2, RecLogin.UserInfo.CurCard3);
    }

    /// <summary>
    /// 请求指定积分商店物品
    /// </summary>
    /// <param name="giftBagData"></param>
    public void ReqBuyIntegralShopItem(GiftBagData giftBagData, Callback successCallback = null)
    {
        // Sends the purchase with the cost taken from the BuyData row named by the gift bag's
        // BuyId. The gift bag is kept in _reqingBuyIntegralShopItem because the reply handler
        // needs its reward string, discount and purchase flags.
        ReqBuyIntegralShopItem req = new ReqBuyIntegralShopItem();
        req.ShopItemId = giftBagData.Id;
        req.CostMetal = DataManager.BuyData.GetObject(giftBagData.BuyId).CostItemNum;
        _reqingBuyIntegralShopItem = giftBagData;
        req.HttpRequest();
        req.ReqSuccessCallback = successCallback;
    }

    /// <summary>
    /// Handles the purchase reply. When appr is set, the item ID is marked with 1 in the integral
    /// data's flag map and INTEGRAL_SHOP_BUY_ITEM is broadcast. That branch returns early if
    /// ShopData is null; otherwise the reward is then granted through ReqExchangeItem using the
    /// stored gift bag, which is cleared at the end.
    /// </summary>
    private void OnBuyIntegralShopItem(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecBuyIntegralShopItem rec = msg as RecBuyIntegralShopItem;
        if (rec.appr)
        {
            if (DataManager.ShopData == null)
            {
                return;
            }
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                // flag is created on demand. Removing before adding overwrites an existing entry,
                // where Add alone would throw on a repeated key. rec.id is a string and must parse
                // as an integer.
                if (ProxyUser.Instance.RecGetUserIntegralData.info.flag == null)
                {
                    ProxyUser.Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();
                }
                if (ProxyUser.Instance.RecGetUserIntegralData.info.flag.ContainsKey(int.Parse(rec.id)))
                {
                    ProxyUser.Instance.RecGetUserIntegralData.info.flag.Remove(int.Parse(rec.id));
                }
                ProxyUser.Instance.RecGetUserIntegralData.info.flag.Add(int.Parse(rec.id), 1);
            }
            BroadcastMsg.Instance.Broadcast(MSG_HUD.INTEGRAL_SHOP_BUY_ITEM.ToString());
        }

        // 消耗道具
        Dictionary<int, int> exchangeItems = new Dictionary<int, int>();
        // exchangeItems stays empty, so nothing is deducted here. Each reward Vector2 supplies an
        // item ID in x and an amount in y; a reward string naming the same item twice would make
        // Add throw.
        Dictionary<int, int> gainItems = new Dictionary<int, int>();
        List<Vector2> itemsList = Common.GetRewardItemsByStr(_reqingBuyIntegralShopItem.Reward);
        for (int i = 0; i < itemsList.Count; i++)
        {
            gainItems.Add((int)itemsList[i].x, (int)itemsList[i].y);
        }
        // This check must run before SetHasBuyGiftBagId below records the ID, otherwise
        // DoubleByFirst could never apply. The doubling flag passed on is true only when this is
        // the first purchase and the gift bag has DoubleByFirst.
        bool isFirstBuyGiftBag = !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_reqingBuyIntegralShopItem.Id);
        ProxyUser.Instance.ReqExchangeItem(exchangeItems, gainItems, _reqingBuyIntegralShopItem.Discount, (isFirstBuyGiftBag && _reqingBuyIntegralShopItem.DoubleByFirst));
        if (_reqingBuyIntegralShopItem.OnlyBuyOnceEveryDay)
        {
            ProxyUser.Instance.ReqRecordSoldGiftBags(_reqingBuyIntegralShopItem.Id);
        }
        ProxyUser.Instance.SetHasBuyGiftBagId(_reqingBuyIntegralShopItem.Id);
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _reqingBuyIntegralShopItem.Id);

        _reqingBuyIntegralShopItem = null;
    }

    /// <summary>
    /// 加载机战对手
    /// </summary>
    /// <param name="msg"></param>
    private void OnJiFenShaiGetOpponent(RecWebBase msg)
    {
        // Caches the whole opponent reply in RecJiFenShaiGetOpponent and notifies the HUD; a
        // failed reply leaves the previous cache untouched.
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecJiFenShaiGetOpponent = msg as RecJiFenShaiGetOpponent;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString());
    }

    /// <summary>
    /// 加载机战对手
    /// </summary>
    /// <param name="msg"></param>
    private void OnJiFenShaiRefreshOpponent(RecWebBase msg)
    {
        // Handles a paid opponent refresh. Only Adversary is copied into the cached
        // RecJiFenShaiGetOpponent, so that cache must already exist. The cost grows linearly with
        // today's refresh count: with a base cost of 50 and two refreshes done, this one deducts
        // 50 × 3 = 150 of item 2.
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecJiFenShaiRefreshOpponent rec = msg as RecJiFenShaiRefreshOpponent;

        RecJiFenShaiGetOpponent.Adversary = rec.Adversary;

        // Read before incrementing. GetJiFenShaiRefreshCount also resets the counter when the
        // stored date is not today, so the first refresh of a server day costs one times the base.
        int jiFenShaiRefreshCount = ProxyUser.Instance.GetJiFenShaiRefreshCount();
        Dictionary<int, int> exchangeItems = new Dictionary<int, int>();
        int costGold = (int)Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST) * (jiFenShaiRefreshCount + 1);
        exchangeItems.Add(2, costGold);
        ReqExchangeItem(exchangeItems, new Dictionary<int, int>(), 1);

        HudTips.Instance.PlayTip("刷新成功");
        // The new count is saved together with today's server date so that the daily reset in
        // GetJiFenShaiRefreshCount can tell which day the count belongs to.
        jiFenShaiRefreshCount++;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_HC.ToString(), jiFenShaiRefreshCount);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_HT.ToString(), ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"));

        BroadcastMsg.Instance.Broadcast(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString());
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Refresh, costGold.ToString(), string.Empty, string.Empty);
    }

    /// <summary>
    /// Returns the number of refreshes on the current server day, kept in PlayerPrefs as a count
    /// (JFS_HC) plus a yyyy-MM-dd date (JFS_HT). If the stored date differs from today, the count
    /// is reset to 0 and the date restamped, so this getter also writes. The stored or default date
    /// string must be parseable by DateTime.Parse.
    /// </summary>
    public int GetJiFenShaiRefreshCount()
    {
        string refreshTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.JFS_HT.ToString(), Common.LongLongTime);
        DateTime dt = DateTime.Parse(refreshTime);
        if (dt.ToString("yyyy-MM-dd") != ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"))
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_HC.ToString(), 0);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_HT.ToString(), ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"));
        }

        int result = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JFS_HC.ToString(), 0);

        return result;
    }

    /// <summary>
    /// 开始PK
    /// </summary>
    /// <param name="msg"></param>
    private void OnStartPvp(RecWebBase msg)
    {
        // Broadcasts ON_START_PVP only when the reply carries a PvpServer whose OpResult equals
        // PvpResult.Success; any other outcome produces no broadcast.
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecStartPvp rec = msg as RecStartPvp;

        if (rec.PvpServer != null && rec.PvpServer.OpResult == (int)PvpResult.Success)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_START_PVP.ToString());
        }
    }

    /// <summary>
    /// 计算出某个玩家的三围值
    /// </summary>
    /// <param name="userLv">默认设置为玩家等级</param>
    /// <param name="defaultFightingCapacity">默认设置为0</param>
    /// <returns></returns>
    public Vector3 CalculateMeasurements(int userId, int userLv = 1, int defaultFightingCapacity = 0)
    {
        // A userId of 0 gives zero. Every other user gets the base stats of UserLevelData row
        // userLv. Only the logged-in user (matching UserId) also gets card, equipment, WuGong,
        // lover and fashion bonuses, since those come from this client's RecLogin data.
        Vector3 result = Vector3.zero;
        Vector3 calculateResult = Vector3.zero;

        if (userId == 0)
        {
            return result;
        }

        UserLevelData userLevelData = DataManager.UserLevelData.GetObject(userLv);
        calculateResult = new Vector3(userLevelData.BaseAttack, userLevelData.BaseDefence, userLevelData.BaseHealth);

        result += calculateResult;

        if (userId == ProxyUser.Instance.UserId)
        {
            result += CalculateAllCardsValue();
            result += CalculateAllEquipsValue();
            result += CalculateAllWuGongsValue();
            result += CalculateAllLoverValue();
            result += CalculateFashionsValue();
        }

        return result;
    }

    /// <summary>
    /// Adds CalculateEquipValue for each Equip entry, read as equipment ID to level; returns zero
    /// before login data exists.
    /// </summary>
    public Vector3 CalculateAllEquipsValue()
    {
        Vector3 result = Vector3.zero;
        if (RecLogin == null)
        {
            return result;
        }

        foreach (KeyValuePair<int, int> equipInfo in RecLogin.UserInfo.Equip)
        {
            Vector3 calculateResult = CalculateEquipValue(equipInfo.Key, equipInfo.Value);

            result.x += calculateResult.x;
            result.y += calculateResult.y;
            result.z += calculateResult.z;
        }

        return result;
    }

    /// <summary>
    /// Each stat is the equipment's flat bonus plus its per-level rate times the upgrade table's
    /// value for equipLv, rounded to an int. Example: AttackAdd 10, LevelAttackAddRate 1.2 and
    /// upgrade AttackAdd 7 give 10 + 8.4 = 18.4, stored as 18.
    /// </summary>
    public Vector3 CalculateEquipValue(int equipId, int equipLv)
    {
        Vector3 result = Vector3.zero;

        EquipData equipData = DataManager.EquipData.GetObject(equipId);
        EquipUpgradeData equipUpgradeData = DataManager.EquipUpgradeData.GetObject(equipLv);

        result.x += Mathf.RoundToInt(equipData.AttackAdd + equipData.LevelAttackAddRate * equipUpgradeData.AttackAdd);
        result.y += Mathf.RoundToInt(equipData.DefenceAdd + equipData.LevelDefenceAddRate * equipUpgradeData.DefenceAdd);
        result.z += Mathf.RoundToInt(equipData.HealthAdd + equipData.LevelHealthAddRate * equipUpgradeData.HealthAdd);

        return result;
    }

    /// <summary>
    /// Adds CalculateWuGongValue for each WuGong entry, read as ID to level; returns zero before
    /// login data exists.
    /// </summary>
    public Vector3 CalculateAllWuGongsValue()
    {
        Vector3 result = Vector3.zero;

        if (RecLogin == null)
        {
            return result;
        }

        foreach (KeyValuePair<int, int> wuGongInfo in RecLogin.UserInfo.WuGong)
        {
            Vector3 calculateResult = CalculateWuGongValue(wuGongInfo.Key, wuGongInfo.Value);
            result.x += calculateResult.x;
            result.y += calculateResult.y;
            result.z += calculateResult.z;
        }

        return result;
    }

    /// <summary>
    /// Adds CalcuteLoverValue for each BeautyInfo key; returns zero before login data exists.
    /// </summary>
    public Vector3 CalculateAllLoverValue()
    {
        Vector3 result = Vector3.zero;

        if (RecLogin == null)
        {
            return result;
        }

        foreach (KeyValuePair<int, BeautyInfo> beautyInfo in RecLogin.UserInfo.BeautyInfo)
        {
            Vector3 calculateResult = CalcuteLoverValue(beautyInfo.Key);
            result.x += calculateResult.x;
            result.y += calculateResult.y;
            result.z += calculateResult.z;
        }

        return result;
    }

    /// <summary>
    /// Looks up the liking tier for this lover's Liking value and adds its bonuses only when a tier
    /// exists and the lover is active. The lover must be a key of BeautyInfo, or the indexer
    /// throws.
    /// </summary>
    public Vector3 CalcuteLoverValue(int lover)
    {
        Vector3 result = Vector3.zero;

        LikingLvData likingLvData = DataManager.GetLikingLvData(RecLogin.UserInfo.BeautyInfo[lover].Liking);
        if (likingLvData != null && RecLogin.UserInfo.BeautyInfo[lover].IsActive)
        {
            result.x += likingLvData.AttackAdd;
            result.y += likingLvData.DefenceAdd;
            result.z += likingLvData.HealthAdd;
        }

        return result;
    }

    /// <summary>
    /// A card counts only when Cards holds it with a star count above 0. BaseAttackValue,
    /// BaseDefenceValue and BaseHealthValue are '|'-separated lists indexed by star − 1 +
    /// CardStarShowAdd: with "100|120|150", star 2 and CardStarShowAdd 0, attack is 120. If a list
    /// fails to parse, the axes filled so far are returned.
    /// </summary>
    public Vector3 CalculateSingleCardValue(CardData cardData)
    {
        Vector3 result = Vector3.zero;

        if (RecLogin == null)
        {
            return result;
        }

        if (RecLogin.UserInfo.Cards.ContainsKey((byte)cardData.ID) && RecLogin.UserInfo.Cards[(byte)cardData.ID] > 0)
        {
            // _tempIntArray and _tempInt are shared fields used as scratch and overwritten on
            // every parse.
            _tempIntArray = Util.GetIntArrayFromString(cardData.BaseAttackValue, '|');

            if (_tempIntArray == null)
            {
                return result;
            }

            _tempInt = _tempIntArray[RecLogin.UserInfo.Cards[(byte)cardData.ID] - 1 + cardData.CardStarShowAdd];

            result.x = _tempInt;

            _tempIntArray = Util.GetIntArrayFromString(cardData.BaseDefenceValue, '|');

            if (_tempIntArray == null)
            {
                return result;
            }

            _tempInt = _tempIntArray[RecLogin.UserInfo.Cards[(byte)cardData.ID] - 1 + cardData.CardStarShowAdd];

            result.y = _tempInt;

            _tempIntArray = Util.GetIntArrayFromString(cardData.BaseHealthValue, '|');

            if (_tempIntArray == null)
            {
                return result;
            }

            _tempInt = _tempIntArray[RecLogin.UserInfo.Cards[(byte)cardData.ID] - 1 + cardData.CardStarShowAdd];

            result.z = _tempInt;
        }

        return result;
    }

    /// <summary>
    /// Walks the whole CardData table rather than the user's cards, and relies on
    /// CalculateSingleCardValue to give zero for cards the user does not own.
    /// </summary>
    public Vector3 CalculateAllCardsValue()
    {
        Vector3 result = Vector3.zero;

        if (RecLogin == null)
        {
            return result;
        }

        foreach (CardData cardData in DataManager.CardData.Objects)
        {
            result += CalculateSingleCardValue(cardData);
        }

        return result;
    }

    /// <summary>
    /// Level 0 contributes nothing. Otherwise each stat is the WuGong's per-level rate times the
    /// upgrade value for that level, rounded, with no flat base term, unlike equipment.
    /// </summary>
    public Vector3 CalculateWuGongValue(int wuGongId, int wuGongLv)
    {
        Vector3 result = Vector3.zero;

        if (wuGongLv == 0)
        {
            return result;
        }

        WuGongData wuGongData = DataManager.WuGongData.GetObject(wuGongId, false);
        WuGongUpgradeData wuGongUpgradeData = DataManager.WuGongUpgradeData.GetObject(wuGongLv);

        result.x += Mathf.RoundToInt(wuGongData.LevelAttackAddRate * wuGongUpgradeData.AttackAdd);
        result.y += Mathf.RoundToInt(wuGongData.LevelDefenceAddRate * wuGongUpgradeData.DefenceAdd);
        result.z += Mathf.RoundToInt(wuGongData.LevelHealthAddRate * wuGongUpgradeData.HealthAdd);

        return result;
    }

    /// <summary>
    /// Adds the fashion bonus of every card in Cards whose star count is above 0.
    /// </summary>
    public Vector3 CalculateFashionsValue()
    {
        Vector3 result = Vector3.zero;

        foreach (KeyValuePair<byte, int> kvp in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            if (kvp.Value > 0)
            {
                result += CalculateThisCardFashionValue(kvp.Key);
            }
        }

        return result;
    }


    /// <summary>
    /// Converts one FashionData row into a stat vector; null gives zero.
    /// </summary>
    public Vector3 CalculateFashionValue(FashionData fashionData)
    {
        if (fashionData == null)
        {
            return Vector3.zero;
        }

        return new Vector3(fashionData.AddAttack, fashionData.AddDefence, fashionData.AddHealth);
    }

    /// <summary>
    /// Gets the weapon-type fashion IDs that FashionUtil lists for this character, keeps the
    /// WeaponData rows whose Id is among them, and sums their AddAttack, AddDefence and AddHealth.
    /// Because it iterates the table, an ID repeated in the list counts once, and an ID with no row
    /// adds nothing.
    /// </summary>
    public Vector3 CalculateThisCardFashionValue(byte characterId)
    {
        Vector3 result = Vector3.zero;

        List<int> haveFashionIds = FashionUtil.GetThisCardFashions(characterId, ItemType.Weapon);

        List<WeaponData> haveFashions = new List<WeaponData>();
        foreach (WeaponData fData in DataManager.WeaponData.Objects)
        {
            if (haveFashionIds.Contains(fData.Id))
            {
                haveFashions.Add(fData);
            }
        }

        if (haveFashions != null && haveFashions.Count > 0)
        {
            for (int i = 0; i < haveFashions.Count; i++)
            {
                result += new Vector3(haveFashions[i].AddAttack, haveFashions[i].AddDefence, haveFashions[i].AddHealth);
            }
        }

        return result;
    }

    /// <summary>
    /// Gives the stat gain from equipLv to equipLv + 1 as the difference of the rounded per-level
    /// terms; the flat bonus is left out because it is the same at both levels. Example: rate 1.5
    /// with upgrade AttackAdd 10 now and 12 next gives 18 − 15 = 3. At or above
    /// DataManager.GetMaxEquipLevel() the result is zero.
    /// </summary>
    public Vector3 CalNextUpgradeValue(int equipId, int equipLv)
    {
        Vector3 vector3 = Vector3.zero;
        if (equipLv < DataManager.GetMaxEquipLevel())
        {
            vector3.x = Mathf.RoundToInt(DataManager.EquipData.GetObject(equipId).
                LevelAttackAddRate * DataManager.EquipUpgradeData.GetObject(equipLv + 1).AttackAdd) -
                Mathf.RoundToInt(DataManager.EquipData.GetObject(equipId).
                LevelAttackAddRate * DataManager.EquipUpgradeData.GetObject(equipLv).AttackAdd);
            vector3.y = Mathf.RoundToInt(DataManager.EquipData.GetObject(equipId).
                LevelDefenceAddRate * DataManager.EquipUpgradeData.GetObject(equipLv + 1).DefenceAdd) -
                Mathf.RoundToInt(DataManager.EquipData.GetObject(equipId).
                LevelDefenceAddRate * DataManager.EquipUpgradeData.GetObject(equipLv).DefenceAdd);
            vector3.z = Mathf.RoundToInt(DataManager.EquipData.GetObject(equipId).
                LevelHealthAddRate * DataManager.EquipUpgradeData.GetObject(equipLv + 1).HealthAdd) -
                Mathf.RoundToInt(DataManager.EquipData.GetObject(equipId).
                LevelHealthAddRate * DataManager.EquipUpgradeData.GetObject(equipLv).HealthAdd);
        }
        return vector3;
    }

    /// <summary>
    /// Returns the level to play next in a level system: the entry after the highest cleared ID, in
    /// NewLevelData table order. With adventure levels 1, 2, 3 and level 2 cleared, it returns 3;
    /// with 3 cleared there is no later entry, and 3 itself is returned. Returns 0 when login data
    /// is missing or the type has no levels.
    /// </summary>
    public int GetNextLevelId(LevelSystemType type)
    {
        if (ProxyUser.Instance.RecLogin == null)
        {
            return 0;
        }

        List<NewLevelData> newLevelData = new List<NewLevelData>();
        foreach (NewLevelData nldata in DataManager.NewLevelData.Objects)
        {
            if (nldata.LevelSystemType == type)
            {
                newLevelData.Add(nldata);
            }
        }
        int maxLevelId = this.GetMaxLevelId(type);
        // -1 means nothing of this type is cleared yet: adventure starts at 1 and elite at its
        // first table entry. Any other type falls through, matches no ID, and the loop returns -1
        // at its last index.
        if (maxLevelId == -1)
        {
            if (type == LevelSystemType.AdventureLevel)
            {
                return 1;
            }
            else if (type == LevelSystemType.EliteLevel)
            {
                foreach (NewLevelData nldata in newLevelData)
                {
                    if (nldata.LevelSystemType == type)
                    {
                        return nldata.Id;
                    }
                }
            }
        }

        // The last entry is never compared. Reaching it returns maxLevelId, which also covers a
        // cleared ID that is absent from this type's list.
        for (int i = 0; i < newLevelData.Count; i++)
        {
            if (i < newLevelData.Count - 1)
            {
                if (maxLevelId == newLevelData[i].Id)
                {
                    return newLevelData[i + 1].Id;
                }
            }
            else
            {
                return maxLevelId;
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取副本已打通的最大关卡ID
    /// </summary>
    /// <returns></returns>
    public int GetMaxLevelId(LevelSystemType type, bool minIs1 = false)
    {
        // Scans the user's Stage records and keeps the highest key whose NewLevelData row has the
        // requested type, so this is the largest ID rather than the latest cleared. No match gives
        // -1, or 1 when minIs1 is set. Without login data it returns 1 regardless of minIs1.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return 1;
        }

        int maxLevelId = -1;

        foreach (KeyValuePair<int, StageInfo> kvp in ProxyUser.Instance.RecLogin.UserInfo.Stage)
        {
            if (type != DataManager.NewLevelData.GetObject(kvp.Key).LevelSystemType)
            {
                continue;
            }
            if (maxLevelId < kvp.Key)
            {
                maxLevelId = kvp.Key;
            }
        }

        if (maxLevelId == -1 && minIs1)
        {
            maxLevelId = 1;
        }

        return maxLevelId;
    }

    /// <summary>
    /// True once the highest cleared adventure level ID reaches the system's UnlockLevel. minIs1
    /// makes a fresh account count as 1, so UnlockLevel 1 is open from the start.
    /// </summary>
    public bool CanUnlockSystem(SystemType systemType)
    {
        SystemData systemData = DataManager.GetSystemData(systemType);
        if (systemData.UnlockLevel <= GetMaxLevelId(LevelSystemType.AdventureLevel, true))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like CanUnlockSystem but requires one more level: UnlockLevel 5 needs a cleared ID of at
    /// least 6.
    /// </summary>
    public bool UnlockBeyongOneLevel(SystemType systemType)
    {
        SystemData systemData = DataManager.GetSystemData(systemType);
        if (systemData.UnlockLevel + 1 <= GetMaxLevelId(LevelSystemType.AdventureLevel, true))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 通关
    /// </summary>
    /// <param name="count"></param>
    public void ReqPassLevel(int levelId, List<LevelStarConditionType> conditions, Dictionary<int, int> rewardRewards, Callback calback, int count = 1, int costGold = 0, bool isMopping = false)
    {
        // Records the level, pass count and mopping flag for OnReqPassLevel, and builds
        // _reqStageInfo as the predicted stage record. It holds the existing PassCount plus count
        // (or count alone for a first clear) and the existing star conditions merged with the new
        // ones without duplicates. Only the new conditions are sent to the server.
        this._reqLevelPassLevelId = levelId;
        this._reqingPassLevelAddCount = count;
        this._reqingMopping = isMopping;

        this._reqStageInfo = new StageInfo();
        this._reqStageInfo.StarConditionType = new List<LevelStarConditionType>();
        if (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_reqLevelPassLevelId))
        {
            this._reqStageInfo.PassCount = ProxyUser.Instance.RecLogin.UserInfo.Stage[_reqLevelPassLevelId].PassCount + this._reqingPassLevelAddCount;
            // The conditions are copied into a new list, so the prediction does not alter the
            // stored StageInfo's list before the server accepts it.
            for (int i = 0; i < ProxyUser.Instance.RecLogin.UserInfo.Stage[_reqLevelPassLevelId].StarConditionType.Count; i++)
            {
                this._reqStageInfo.StarConditionType.Add(ProxyUser.Instance.RecLogin.UserInfo.Stage[_reqLevelPassLevelId].StarConditionType[i]);
            }
        }
        else
        {
            this._reqStageInfo.PassCount = 0 + this._reqingPassLevelAddCount;
        }
        for (int i = 0; i < conditions.Count; i++)
        {
            if (!_reqStageInfo.StarConditionType.Contains(conditions[i]))
            {
                // 先增加可能在服务器端回滚
                this._reqStageInfo.StarConditionType.Add(conditions[i]);
            }
        }

        ReqPassLevel req = new ReqPassLevel();
        req.Items = rewardRewards;
        req.LevelId = levelId;
        req.StarConditionType = conditions;
        req.ReqSuccessCallback = calback;
        req.Count = count;
        req.CostGold = costGold;
        req.HttpRequest();
    }

    /// <summary>
    /// Applies the prediction built by ReqPassLevel, then updates chapter and fight statistics,
    /// broadcasts REQ_PASS_LEVEL_SUCCESS with the level ID, and sends analytics events.
    /// </summary>
    public void OnReqPassLevel(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        NewLevelData newLevelData = DataManager.NewLevelData.GetObject(_reqLevelPassLevelId);
        // A first clear adds the predicted record and logs Level_FirstComp. When the level's
        // LevelIndex is 9 in the adventure system, its ChapterId is stored as JustPassChapterId.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_reqLevelPassLevelId))
        {
            ProxyUser.Instance.RecLogin.UserInfo.Stage.Add(_reqLevelPassLevelId, _reqStageInfo);
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_FirstComp, newLevelData.Id.ToString(), ((LevelSystemChineseType)newLevelData.LevelSystemType).ToString(), string.Empty);
            if (newLevelData.LevelIndex == 9 && newLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
            {
                GameRunningData.Instance.JustPassChapterId = newLevelData.ChapterId;
            }
        }
        else
        {
            // An existing record is replaced only when it has no more star conditions than the
            // prediction, so the stored condition count never drops through this path.
            if (ProxyUser.Instance.RecLogin.UserInfo.Stage[_reqLevelPassLevelId].StarConditionType.Count <= _reqStageInfo.StarConditionType.Count)
                ProxyUser.Instance.RecLogin.UserInfo.Stage[_reqLevelPassLevelId] = _reqStageInfo;
        }

        // 刷新章节统计
        int maxLevelId = DataManager.GetMaxLevelId(LevelSystemType.AdventureLevel);
        // DataManager.GetMaxLevelId is a different method from this class's GetMaxLevelId. Integer
        // division sets the chapter bound: a maximum ID of 23 gives 23 / 10 + 1 = 3, so chapters 1
        // to 3 are recounted and each with a non-zero pass count is recorded.
        int maxChapter = maxLevelId / 10 + 1;
        for (int i = 1; i < maxChapter + 1; i++)
        {
            int passLevelCount = this.PassLevelCountByChapter(i, true);
            if (passLevelCount != 0)
            {
                this.UserStatistics.AddStatistics(UserStatisticsType.PassChapter, passLevelCount, i, TaskAchieveType.PassChapter, true);
            }
        }

        if (newLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
        {
            TaskManager.Instance.UserStatisticsFight(SystemType.Level_FuBen, this._reqingPassLevelAddCount);
        }

        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REQ_PASS_LEVEL_SUCCESS.ToString(), _reqLevelPassLevelId);
        // One Level_Complete event is sent per counted pass, so a mop-up of 5 logs five events,
        // each carrying the mopping flag.
        for (int i = 0; i < this._reqingPassLevelAddCount; i++)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_Complete, newLevelData.Id.ToString(), ((LevelSystemChineseType)newLevelData.LevelSystemType).ToString(), this._reqingMopping.ToString());
        }

        if (newLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
        {
            this.UserStatistics.AddStatistics(UserStatisticsType.AdventureLevelFight, this._reqingPassLevelAddCount, 0, TaskAchieveType.Normal, false);
        }
        else if (newLevelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            this.UserStatistics.AddStatistics(UserStatisticsType.EliteFight, this._reqingPassLevelAddCount, 0, TaskAchieveType.Normal, false);
        }
        else if (newLevelData.LevelSystemType == LevelSystemType.ResourcesLevel)
        {
            // Resource levels are told apart by the item ID of their first reward (5 or 2), so
            // RewardItems must list at least one item; any other ID records no statistic.
            List<Vector2> itemsList = Common.GetRewardItemsByStr(newLevelData.RewardItems);
            if ((int)itemsList[0].x == 5)
            {
                this.UserStatistics.AddStatistics(UserStatisticsType.ResourceExpFight, this._reqingPassLevelAddCount, 0, TaskAchieveType.Normal, false);
            }
            else if ((int)itemsList[0].x == 2)
            {
                this.UserStatistics.AddStatistics(UserStatisticsType.ResourceSilverFight, this._reqingPassLevelAddCount, 0, TaskAchieveType.Normal, false);
            }
        }
    }

    /// <summary>
    /// 档案馆数据
    /// </summary>
    /// <param name="msg"></param>
    private void OnReqResourceLevelInfo(RecWebBase msg)
    {
        // Replaces the cached RecResourceLevelInfo with the reply and notifies the HUD.
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecResourceLevelInfo = msg as RecResourceLevelInfo;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RESOURCE_LEVEL_DATA.ToString());
    }

    /// <summary>
    /// A successful resource pass changes nothing locally and instead sends ReqResourceLevelInfo
    /// again.
    /// </summary>
    private void OnPassResource(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        ReqResourceLevelInfo req = new ReqResourceLevelInfo();
        req.HttpRequest();
    }

    /// <summary>
    /// Records whether the character is being added to or removed from the battle line-up, so that
    /// OnChangeBattleCards can mirror the change after the reply.
    /// </summary>
    public void ReqGoToBattle(bool goToBattle, byte characterId)
    {
        ReqChangeBattleCards req = new ReqChangeBattleCards();
        req.CardId = characterId;
        req.IsEquip = goToBattle;
        _reqingGoToBattle = req.IsEquip;
        _reqingGoToBattleCharacter = req.CardId;
        req.HttpRequest();
    }

    /// <summary>
    /// Applies the pending change to BattleCards. The Contains checks turn a repeated add or remove
    /// into a no-op, so this path never lists a card twice.
    /// </summary>
    public void OnChangeBattleCards(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        if (_reqingGoToBattle)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(_reqingGoToBattleCharacter))
            {
                ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Add(_reqingGoToBattleCharacter);
            }
        }
        else
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(_reqingGoToBattleCharacter))
            {
                ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Remove(_reqingGoToBattleCharacter);
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE.ToString());
    }

    /// <summary>
    /// Requests a card or a chosen star level with effects off. With cardStar 0 the target is the
    /// next star (current + 1, or 1 for an unowned card); otherwise it is cardStar.
    /// _reqingCardUpgradeNew is set only when Cards lacks the card, so an owned card at star 0 is
    /// not marked new here, unlike in ReqCardUpgradeStar.
    /// </summary>
    public void ReqGetCard(byte cardId ,int cardStar = 0, bool free = false)
    {
		ReqCardUpgradeStar req = new ReqCardUpgradeStar ();
		req.CardId = cardId;
		req.Free = free;
        req.AppointCardStar = cardStar;
        _playFx = false;
        _reqingCardUpgradeStarId = req.CardId;
        _reqingCardUpgradeStar = 1;
        _reqingCardUpgradeNew = false;
        if (cardStar == 0)  // 为0指按顺序升级
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(req.CardId))
            {
                _reqingCardUpgradeStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[req.CardId] + 1;
            }
            else
            {
                _reqingCardUpgradeNew = true;
            }
        }
        else
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(req.CardId))
            {
                _reqingCardUpgradeStar = cardStar;
            }
            else
            {
                _reqingCardUpgradeStar = cardStar;
                _reqingCardUpgradeNew = true;
            }
        }
        req.HttpRequest();
    }

    /// <summary>
    /// Requests the next star for a card: current star + 1, or 1 if the card is absent. A missing
    /// entry or one at star 0 counts as a new card and turns off AttachRewardPop. Example: a card
    /// at star 3 records 4 as the pending star.
    /// </summary>
    public void ReqCardUpgradeStar(byte cardId, bool free = false, bool playFx = true)
    {
        ReqCardUpgradeStar req = new ReqCardUpgradeStar();
        req.CardId = cardId;
        req.Free = free;
        _playFx = playFx;
        _reqingCardUpgradeStarId = req.CardId;
        _reqingCardUpgradeStar = 1;
        _reqingCardUpgradeNew = false;
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(req.CardId))
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards[req.CardId] == 0)
            {
                GameRunningData.Instance.AttachRewardPop = false;
                _reqingCardUpgradeNew = true;
            }

            _reqingCardUpgradeStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[req.CardId] + 1;
        }
        else
        {
            _reqingCardUpgradeNew = true;
            GameRunningData.Instance.AttachRewardPop = false;
        }

        req.HttpRequest();
    }
}
