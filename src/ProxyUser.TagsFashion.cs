/*
 * Handles requests and replies for save lists, redeem codes, custom tags, invite rewards, veteran
 * marking, ban checks, chapter progress, weapon and skin fashions, and the weapon lottery. Req
 * methods build a request object and send it with HttpRequest, and On methods take a RecWebBase
 * reply. On a nonzero Result the On methods return early; otherwise they update RecLogin.UserInfo,
 * PlayerPrefs or the local fashion maps, and often broadcast a MSG_HUD message. A reply carries no
 * copy of what was asked, so Req methods store their arguments in _reqing* fields for the handler
 * to read, and only one request of each kind is tracked at a time.
 */
using System;
using System.Web;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 中枢类, 所有请求, 通信, 处理都经过该类
/// </summary>
public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// On a nonzero Result, one code is only logged and any other shows an unknown-error tip with
    /// the code; RecSaveList is left as it was.
    /// </summary>
    public void OnGetSaveList(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if(msg.Result == -163001)
            {
                Debug.LogError("系统繁忙,请稍后再试");
            }
            else
            {
                HudTips.Instance.PlayTip("未知错误:" + msg.Result);
            }
            return;
        }

        // Stored before the broadcast below so that listeners of GET_SAVE_LIST_SUCCESS can read
        // it.
        RecSaveList = msg as RecSaveList;

        Debug.LogError("SaveList : " + RecSaveList.SaveList.Count);

        if (RecSaveList.SaveList.Count > 0)
        {
            // The first save's Content is URL-decoded and then parsed as JSON into a RecLogin,
            // which feeds only the log line below and is not stored.
            RecLogin recLogin = Newtonsoft.Json.JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(RecSaveList.SaveList[0].Content));

            Debug.LogError(recLogin.UserInfo.Exp);
        }

        //发送消息
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SAVE_LIST_SUCCESS.ToString());
    }

    #region 秘码兑换
    /// <summary>
    /// No state is kept here, since OnPickCDKey needs only the reply's Content.
    /// </summary>
    public void ReqPickCDKey(string cdKey)
    {
        ReqPickCDKey req = new ReqPickCDKey()
            {
                CdKey = cdKey,
                DeviceId = Common.DeviceId()
            };
        req.HttpRequest();
    }

    public void OnPickCDKey(RecWebBase msg)
    {
        RecPickCDKey rec = msg as RecPickCDKey;
        // Known failure codes each map to a tip; any other nonzero code returns with no tip and
        // grants nothing.
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -162002)
            {
                HudTips.Instance.PlayTip("兑换码不存在");
            }
            else if (msg.Result == -162003)
            {
                HudTips.Instance.PlayTip("兑换码已经被兑换");
            }
            else if (msg.Result == -162005)
            {
                HudTips.Instance.PlayTip("少侠,您已经兑换过了噢!");
            }
            else if (msg.Result == -162001)
            {
                HudTips.Instance.PlayTip("未知的用户");
            }
            else if (msg.Result == -162004)
            {
                HudTips.Instance.PlayTip("内部错误,请稍后重试");
            }

            return;
        }

        HudTips.Instance.PlayTip("兑换成功");

        Dictionary<int, int> rewards = new Dictionary<int, int>();

        //物品格式是 物品类型 + ":" + 物品数量
        string[] items = Util.GetStringArrayFromString(rec.Content,';');
        if (items == null)
        {
            return;
        }

        // Content holds ';'-separated entries. An entry that yields exactly two ints, such as
        // "3:100", becomes reward type 3 with count 100, and any other entry is skipped. A
        // repeated type makes Dictionary.Add throw.
        for (int i = 0; i < items.Length; i++)
        {
            int[] itemInfo = Util.GetIntArrayFromString(items[i], ':');
            
            if (itemInfo != null && itemInfo.Length == 2)
            {
                rewards.Add(itemInfo[0], itemInfo[1]);
            }
        }

        // The empty cost map makes the exchange a plain grant of the parsed rewards.
        Dictionary<int, int> costs = new Dictionary<int, int>();
        ReqExchangeItem(costs, rewards);
    }
    #endregion

    #region 玩家自定义TAG

    /// <summary>
    /// Key and value are kept in fields because OnSaveUserTags mirrors them into the local tags; a
    /// second call before the first reply overwrites them.
    /// </summary>
    public void ReqSaveUserTags(string key, string value)
    {
        _reqingSaveUserTagsKey = key;
        _reqingSaveUserTagsValue = value;
        ReqSaveUserTags req = new ReqSaveUserTags()
        {
            Key = key,
            Value = value
        };
        req.HttpRequest();
    }

    public void OnSaveUserTags(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The local tags change only after a successful reply and while a login is present, so
        // they follow what the server accepted.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }

        if (!ProxyUser.Instance.RecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(_reqingSaveUserTagsKey))
        {
            ProxyUser.Instance.RecLogin.UserInfo.NetWorkPlayerTags.Add(_reqingSaveUserTagsKey, _reqingSaveUserTagsValue);
        }
        else
        {
            ProxyUser.Instance.RecLogin.UserInfo.NetWorkPlayerTags[_reqingSaveUserTagsKey] = _reqingSaveUserTagsValue;
        }
    }
    #endregion

    #region 邀请好友
    public void ReqGetInviteAward(string inviterId)
    {
        // The blocking wait panel is closed by either callback below and again at the start of
        // OnGetInviteAward.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
        ReqGetInviteAward req = new ReqGetInviteAward()
        {
            ReqSuccessCallback = () =>
            {
                HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
            },
            ReqFailedCallback = (errorCode) =>
            {
                // Error code 0 is treated as a network failure and is the only code that shows a
                // tip here.
                if (errorCode == 0)
                {
                    HudTips.Instance.PlayTip("领取失败,请检查网络");
                }
                HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
            },
            Inviter = inviterId
        };

        req.HttpRequest();
    }

    public void OnGetInviteAward(RecWebBase msg)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);

        RecGetInviteAward rec = msg as RecGetInviteAward;
        // Known codes map to tips; any other nonzero code returns silently, and no reward is added
        // in either case.
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -170001)
            {
                HudTips.Instance.PlayTip("未找到该玩家");
            }
            else if (msg.Result == -170002)
            {
                HudTips.Instance.PlayTip("该玩家不是老玩家");
            }
            else if (msg.Result == -170003)
            {
                HudTips.Instance.PlayTip("该老玩家已经领取超过20次奖励");
            }
            else if (msg.Result == -170004)
            {
                HudTips.Instance.PlayTip("不可以输入自己的ID");
            }
            return;
        }

        Dictionary<int, int> rewards = new Dictionary<int, int>();

        //物品格式是 物品类型 + ":" + 物品数量
        string[] items = Util.GetStringArrayFromString(rec.Awards, ';');
        if (items == null)
        {
            return;
        }

        // Same "type:count" parsing as in OnPickCDKey: malformed entries are skipped, and a
        // repeated type throws.
        for (int i = 0; i < items.Length; i++)
        {
            int[] itemInfo = Util.GetIntArrayFromString(items[i], ':');
            if (itemInfo != null && itemInfo.Length == 2)
            {
                rewards.Add(itemInfo[0], itemInfo[1]);
            }
        }

        ReqAddItems(ref rewards);
        // The InviteAwards pref is set to 1 before the save upload, which marks the reward as
        // claimed on this device.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.InviteAwards.ToString(), 1);
        ReqUploadUserSave(null, null, false);

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.NewUser_GetReward);
        // The count from the reply goes with the analytics event as text; for example, 3 becomes
        // "3次".
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.OldUser_BeShare, rec.InviteCnt.ToString() + "次");

        //发送消息
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SHARE_AWARDS_SUCCESS.ToString());
    }
    #endregion

    #region 变成老手
    /// <summary>
    /// Returns true only when the OldUser pref is already set. Every other path returns false,
    /// including the one that sends the request; success is then signalled by the
    /// MARK_AS_SKILLED_PLAYER_SUCCESS broadcast.
    /// </summary>
    public bool ReqMarkAsSkilledPlayer(bool tip = false, Callback successCallback = null)
    {
        // Stored before the checks so that OnMarkAsSkilledPlayer knows whether to show its error
        // tip.
        _reqMarkOldPlayerTip = tip;
        if (Instance.UserId <= 0)
        {
            return false;
        }

        if (Instance.RecLogin == null || Instance.RecLogin.UserInfo.Stage == null)
        {
            return false;
        }

        // The player needs a Stage record for level Common.UnlockUserShareLevel before the request
        // is allowed.
        if (!Instance.RecLogin.UserInfo.Stage.ContainsKey(Common.UnlockUserShareLevel))
        {
            if (tip)
            {
                HudTips.Instance.PlayTip("需通过第一章才能开启分享,成为老玩家");
            }
            return false;
        }

        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.OldUser.ToString()) > 0)
        {
            return true;
        }

        // The wait panel opens only when tip is set, but OnMarkAsSkilledPlayer closes it in every
        // case.
        if (tip)
        {
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
        }

        ReqMarkAsSkilledPlayer req = new ReqMarkAsSkilledPlayer();
        req.HttpRequest();
        return false;
    }

    public void OnMarkAsSkilledPlayer(RecWebBase msg)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);

        RecMarKAsOldPlayer rec = msg as RecMarKAsOldPlayer;
        if (msg != null && msg.Result != 0)
        {
            if (_reqMarkOldPlayerTip)
            {
                HudTips.Instance.PlayTip("未知错误");
            }
            return;
        }

        // This local flag is what lets later ReqMarkAsSkilledPlayer calls return true without
        // sending a request.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.OldUser.ToString(), 1);
        ReqUploadUserSave(null, null, false);

        //发送消息
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.MARK_AS_SKILLED_PLAYER_SUCCESS.ToString());
    }
    #endregion

    #region 封号
    /// <summary>
    /// BlackListType is read as a bit field: its binary digits, left-padded to four, are indexed
    /// from the left by the enum's numeric value. For example, 5 gives "101", padded to "0101";
    /// index 1 holds '1', so the result is true, and index 0 holds '0', so the result is false.
    /// </summary>
    public bool IsBlackUser(BlackListType blackListType)
    {
        if (Instance.RecServerControl == null)
        {
            return false;
        }

        int temp = 0;
        string str = string.Empty;
        // The binary string is parsed as a decimal Int32 and printed again. A string of more than
        // ten digits, such as the 32-digit form of any negative value, fails TryParse and yields
        // false.
        if (Int32.TryParse(Convert.ToString(Instance.RecServerControl.UserTag.BlackListType, 2), out temp) == false)
        {
            return false;
        }
        str = temp.ToString();
        if (str == string.Empty)
        {
            return false;
        }

        // Padding applies only below four digits; from 16 upward the string is longer, so each
        // index then refers to a higher bit.
        for (; str.Length < 4;)
        {
            str = str.Insert(0, "0");
        }
        // An enum value beyond the string's length finds no digit and falls through to false.
        for (int i = 0; i < str.Length; i++)
        {
            if (i == (int)blackListType)
            {
                if (Int32.TryParse(str[i].ToString(), out temp))
                {
                    if (temp == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }
    #endregion

    #region 日常任务
    public bool IsFinishDailyTask(DailyTaskData dailyDaskData)
    {
        // Completion is a lookup of the key from Common.GetDailyTaskKey with true in the login's
        // finished-task list, so RecLogin must already be set.
        string key = Common.GetDailyTaskKey(dailyDaskData, true);
        if (RecLogin.UserInfo.HasFinishDailyTasks.Contains(key))
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Util

    /// <summary>
    /// A chapter counts as passed only if every level has a Stage record whose StarConditionType
    /// count equals the number of ints parsed from its StarConditions. For example, "1;2;3" needs
    /// three recorded conditions. A missing level list returns false.
    /// </summary>
    public bool IsPassChapter(int chapterId, bool needFullStar = true)
    {
        List<NewLevelData> datas = DataManager.GetLevelDatasByChapter(chapterId);
        if (datas == null)
        {
            return false;
        }

        for (int i = 0; i < datas.Count; i++)
        {
            if (!Instance.RecLogin.UserInfo.Stage.ContainsKey(datas[i].Id))
            {
                return false;
            }

            // _tempInt is a shared scratch field, also overwritten by PassLevelCountByChapter.
            _tempInt = Util.GetIntArrayFromString(datas[i].StarConditions, ';').Length;

            if (Instance.RecLogin.UserInfo.Stage[datas[i].Id].StarConditionType.Count != _tempInt)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 关卡通关数量
    /// </summary>
    public int PassLevelCountByChapter(int chapterId, bool needFullStar = true)
    {
        int count = 0;
        // Here the required count is fixed at 3 and is not read from each level. Levels without a
        // record or with a different count are skipped rather than ending the loop.
        _tempInt = 3;
        List<NewLevelData> datas = DataManager.GetLevelDatasByChapter(chapterId);
        if (datas == null)
        {
            return count;
        }

        for (int i = 0; i < datas.Count; i++)
        {
            if (!Instance.RecLogin.UserInfo.Stage.ContainsKey(datas[i].Id))
            {
                continue;
            }

            if (Instance.RecLogin.UserInfo.Stage[datas[i].Id].StarConditionType.Count != _tempInt)
            {
                continue;
            }
            count++;
        }

        return count;
    }
    #endregion

    #region 时装
    /// <summary>
    /// Resolves the shown fashion in this order: the equipped id for the character, then the
    /// character's default weapon or skin from its data, then 0, which also covers other item
    /// types.
    /// </summary>
    public int GetCurrectFashionId(byte characterId, ItemType itemType)
    {
        Dictionary<byte, int> equips = FashionUtil.GetEquipFashions(itemType);

        if (equips.ContainsKey(characterId))
        {
            return equips[characterId];
        }

        CharacterData data = DataManager.CharacterData.GetObject(characterId, true) as CharacterData;
        if(data != null)
        {
            if(itemType == ItemType.Weapon)
            {
                return data.DefaultWeapon;
            }
            else if (itemType == ItemType.Skin)
            {
                return data.DefaultSkin;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the Cards entry for the character, or 0 when there is none; RecLogin must be set.
    /// </summary>
    public int GetCurCardStar(byte characterId)
    {
        if (Instance.RecLogin.UserInfo.Cards.ContainsKey(characterId))
        {
            return Instance.RecLogin.UserInfo.Cards[characterId];
        }
        return 0;
    }

    /// <summary>
    /// 请求更改装备
    /// </summary>
    public ReqWebBase ReqEquipChangeFashion(bool request = true,ItemType itemType = ItemType.Weapon)
    {
        // ReqWpon is 1 while local equip changes are unsynced; at 0 nothing is built and null is
        // returned. OnEquipFashion sets the flag and OnEquipChangeWeapon clears it only after
        // success, so a failed sync is sent again on the next call.
        if(PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ReqWpon.ToString()) == 0)
        {
            return null;
        }

        ReqEquipChangeFashion req = new ReqEquipChangeFashion();
        req.EquipWeapons = new Dictionary<byte, int>();
        req.EquipSkins = new Dictionary<byte, int>();
        // Both the weapon and skin maps are sent in full, and entries with id 0 are left out.
        Dictionary<byte, int> equips = FashionUtil.GetEquipFashions(ItemType.Weapon);
        foreach (var item in equips)
        {
            if (item.Value != 0)
            {
                req.EquipWeapons.Add(item.Key, item.Value);
            }
        }

        equips = FashionUtil.GetEquipFashions(ItemType.Skin);
        foreach (var item in equips)
        {
            if (item.Value != 0)
            {
                req.EquipSkins.Add(item.Key, item.Value);
            }
        }

        // When request is false, the filled request is returned unsent.
        if (request)
        {
            req.HttpRequest();
        }

        return req;
    }

    public void OnEquipChangeWeapon(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ReqWpon.ToString(), 0);
    }

    /// <summary>
    /// 请求装备神兵
    /// </summary>
    public void ReqEquipFashion(byte cardId, int fashionId, ItemType itemType)
    {
        // Id 0 is reserved for unequipping, which ReqUnEquipFashion sends.
        if(fashionId == 0)
        {
            return;
        }

        Dictionary<byte, int> equips = FashionUtil.GetEquipFashions(itemType);

        FashionData fashionData = DataManager.GetFashionDataByFashionId(itemType, fashionId);
        if (fashionData == null && fashionId != 0)
        {
            return;
        }

        // Checks run in order: unknown fashion, already equipped, not owned, wrong character. Each
        // returns without sending, and the last three log a message.
        if (equips.ContainsKey(cardId) && equips[cardId] == fashionId)
        {
            Debug.LogError("已经装备");
            return;
        }

        if (!FashionUtil.HasThisFashion(fashionData, itemType))
        {
            Debug.LogError("还未拥有");
            return;
        }

        if (fashionData != null && fashionData.CharacterId != cardId)
        {
            Debug.LogError("该角色不能装备该神兵");
            return;
        }

        // Stored for OnEquipFashion, which applies them to the local equip map only after a
        // successful reply.
        _reqingEquipCardId = cardId;
        _reqingEquipItemType = itemType;
        _reqingEquipFashionId = fashionId;
        ReqEquipFashion req = new ReqEquipFashion()
        {
            CardId = cardId,
            ItemType = (int) itemType,
            FashionId = fashionId
        };
        
        req.HttpRequest();
    }

    public void ReqUnEquipFashion(byte cardId, ItemType itemType)
    {
        // Uses the same pending fields with fashion 0, which OnEquipFashion treats as removing the
        // card's entry; no ownership or equipped check is made here.
        _reqingEquipCardId = cardId;
        _reqingEquipItemType = itemType;
        _reqingEquipFashionId = 0;
        ReqEquipFashion req = new ReqEquipFashion()
        {
            CardId = cardId,
            ItemType = (int)itemType,
            FashionId = 0
        };
        
        req.HttpRequest();
    }

    void OnEquipFashion(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        FashionData fashionData = DataManager.GetFashionDataByFashionId(_reqingGainFashionItemType, _reqingGainFashionId);

        // The map from FashionUtil gets the card's entry removed when the fashion is 0, and
        // replaced or added otherwise.
        Dictionary<byte, int> equips = FashionUtil.GetEquipFashions(_reqingEquipItemType);

        if (_reqingEquipFashionId == 0)
        {
            if (equips.ContainsKey(_reqingEquipCardId))
            {
                equips.Remove(_reqingEquipCardId);
            }
        }
        else
        {
            if (equips.ContainsKey(_reqingEquipCardId))
            {
                equips[_reqingEquipCardId] = _reqingEquipFashionId;
            }
            else
            {
                equips.Add(_reqingEquipCardId, _reqingEquipFashionId);
            }
        }

        // Setting ReqWpon before the call makes ReqEquipChangeFashion build and send the full
        // weapon and skin lists.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ReqWpon.ToString(), 1);
        ReqEquipChangeFashion(true, ItemType.Weapon);

        //发送消息
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.EQUIP_FASHION.ToString(), _reqingEquipFashionId);
    }

    public void ReqGainFashion(int fashionId, ItemType costItemType, int costItemValue, ItemType itemType, bool getFashionTip = true)
    {
        ReqEquipGainFashion req = new ReqEquipGainFashion()
        {
            FashionId = fashionId,
            ItemType = (int)itemType,
            CostItemType = (int)costItemType,
            CostValue = costItemValue
        };

        // Cost, tip flag and ids are kept for OnGainFashion; a nested bonus-weapon request made
        // from OnGainFashion overwrites them.
        _reqingCostGainFashionItemType = costItemType;
        _reqingCostGainFashionValue = costItemValue;
        _reqingGainFashionTip = getFashionTip;
        _reqingGainFashionId = fashionId;
        _reqingGainFashionItemType = itemType;

        req.HttpRequest();
    }

    /// <summary>
    /// True while the pending gain is a skin's free bonus weapon, which OnGainFashion then equips.
    /// </summary>
    private bool _reqingGainBonusWeapon;

    void OnGainFashion(RecWebBase msg)
    {
        // Read and reset first so the flag applies to this reply only; it may be set again below
        // when a skin grants a weapon.
        bool equipBonusWeapon = _reqingGainBonusWeapon;
        _reqingGainBonusWeapon = false;
        // Failures are only logged, and nothing local changes.
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -100) 
            {
                Debug.LogError("已经拥有该神兵");
            }
            else if (msg.Result == -200)
            {
                Debug.LogError("神兵币不够");
            }
            else if (msg.Result == -300)
            {
                Debug.LogError("金砖不足");
            }
            else if (msg.Result == -400)
            {
                Debug.LogError("皮肤币不足");
            }
            
            return;
        }

        FashionData fashionData = DataManager.GetFashionDataByFashionId(_reqingGainFashionItemType, _reqingGainFashionId);

        List<int> getFashions = FashionUtil.GetFashions(_reqingGainFashionItemType);
        // The Contains guard keeps the owned list free of duplicates.
        if (!getFashions.Contains(_reqingGainFashionId))
        {
            getFashions.Add(_reqingGainFashionId);
        }

        //获得提示
        if (fashionData != null && _reqingGainFashionTip)
        {
            HudGetFashion hud = HudManager.Instance.OpenHud(HudType.HudGetFashion) as HudGetFashion;
            if (hud != null)
            {
                hud.SetData(fashionData, _reqingGainFashionItemType);
            }
        }

        //发送消息
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GAIN_FASHION.ToString(), _reqingGainFashionId);

        // Only paid gains send the shop-purchase analytics event; the bonus weapon is requested
        // with cost 0 and so skips it.
        if (_reqingCostGainFashionValue != 0)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.FashionShopBuy, fashionData.Name);
        }

        // Second stage of a skin bonus: the weapon granted by the nested request is equipped on
        // its own character through ReqEquipFashion.
        if (equipBonusWeapon)
        {
            WeaponData bonusWeapon = fashionData as WeaponData;
            if (bonusWeapon != null)
            {
                ReqEquipFashion(bonusWeapon.CharacterId, bonusWeapon.Id, ItemType.Weapon);
            }
        }

        // A skin whose MoreWeaponId names a weapon not yet owned triggers a free gain of that
        // weapon with no tip. For example, MoreWeaponId 12 requests weapon 12 with ItemType.None
        // and cost 0, and that reply then equips it.
        if (_reqingGainFashionItemType == ItemType.Skin)
        {
            SkinData data = fashionData as SkinData;
            if (data.MoreWeaponId != 0)
            {
                WeaponData data2 = DataManager.GetFashionDataByFashionId(ItemType.Weapon,data.MoreWeaponId) as WeaponData;
                if (data2 != null)
                {
                    if (!FashionUtil.HasThisFashion(data2, ItemType.Weapon))
                    {
                        _reqingGainBonusWeapon = true;
                        ReqGainFashion(data2.Id, ItemType.None, 0, ItemType.Weapon, false);
                    }
                }
            }
        }
    }
    #endregion

    #region 武神抽奖
    /// <summary>
    /// The current lottery's ids are cached in the WponLot pref as ';'-joined text. An empty cache
    /// draws and stores a new set; otherwise the ids become GiftBagData again, and any id without
    /// data is dropped.
    /// </summary>
    public List<GiftBagData> HandleRefreshWeaponLottery()
    {
        string str = PlayerPrefsUtil.GetString(PlayerPrefsEnum.WponLot.ToString());

        if (string.IsNullOrEmpty(str))
        {
            //刷新数据
            return TriggerRefreshWeaponLottery();
        }

        List<GiftBagData> giftBagDatas = new List<GiftBagData>();
        int[] ids = Util.GetIntArrayFromString(str, ';');

        for (int i = 0; i < ids.Length; i++)
        {
            GiftBagData data = DataManager.GiftBagData.GetObject(ids[i], true) as GiftBagData;
            if (data != null)
            {
                giftBagDatas.Add(data);
            }
        }

        return giftBagDatas;
    }

    public List<GiftBagData> TriggerRefreshWeaponLottery()
    {
        List<GiftBagData> giftBagDatas = RefreshWeaponLottery();

        // Joins ids with ';' and no trailing separator; for example, 4, 9 and 21 become "4;9;21",
        // the form HandleRefreshWeaponLottery reads back.
        string str = string.Empty;
        for (int i = 0; i < giftBagDatas.Count; i++)
        {
            if (giftBagDatas.Count - 1 != i)
            {
                str += giftBagDatas[i].Id + ";";
            }
            else
            {
                str += giftBagDatas[i].Id;
            }
        }
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.WponLot.ToString(), str);

        //发送消息
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_WPON_LOTTERY.ToString());

        return giftBagDatas;
    }

    /// <summary>
    /// 武器抽奖有固定的兑换概率
    /// </summary>
    public List<GiftBagData> RefreshWeaponLottery()
    {
        List<GiftBagData> giftBagDatas = new List<GiftBagData>();

        List<GiftBagData> giftBags = DataManager.GetGiftBagData(GiftBagType.WeaponLottery, false, false);
        List<GiftBagData> temp_b = new List<GiftBagData>();
        List<GiftBagData> temp_a = new List<GiftBagData>();
        List<GiftBagData> temp_s = new List<GiftBagData>();
        // Gift bags of any level other than B, A or S are ignored.
        for (var index = 0; index < giftBags.Count; index++)
        {
            if (giftBags[index].Level == CARD_LEVEL.B)
            {
                temp_b.Add(giftBags[index]);
            }
            else if (giftBags[index].Level == CARD_LEVEL.A)
            {
                temp_a.Add(giftBags[index]);
            }
            else if (giftBags[index].Level == CARD_LEVEL.S)
            {
                temp_s.Add(giftBags[index]);
            }
        }

        // Draws two B, two A and one S gift bag, in that order. The first pick of each pair is
        // removed, so the two picks differ, which needs at least two B bags, two A bags and one S
        // bag.
        int r = UnityEngine.Random.Range(0, temp_b.Count);
        giftBagDatas.Add(temp_b[r]);
        temp_b.RemoveAt(r);

        r = UnityEngine.Random.Range(0, temp_b.Count);
        giftBagDatas.Add(temp_b[r]);
        
        r = UnityEngine.Random.Range(0, temp_a.Count);
        giftBagDatas.Add(temp_a[r]);
        temp_a.RemoveAt(r);

        r = UnityEngine.Random.Range(0, temp_a.Count);
        giftBagDatas.Add(temp_a[r]);

        r = UnityEngine.Random.Range(0, temp_s.Count);
        giftBagDatas.Add(temp_s[r]);

        return giftBagDatas;
    }

    public void OpenHudLotteryByWeaponAndRefresh(List<GiftBagData> giftBagDatas)
    {
        // The first LotteryData of lottery id 101 serves as the template, giving one slot per gift
        // bag.
        int lotteryId = 101;

        //获得抽奖数据 奖池 
        LotteryData lotterData = DataManager.GetLotteryData(lotteryId)[0];

        //设置数据
        List<LotteryData> lotteryDatas = new List<LotteryData>();

        //临时生成lotterDatas
        for (int i = 0; i < giftBagDatas.Count; i++)
        {
            // Each clone copies the previous slot and adds 1 to its Id, so ids run in sequence;
            // for example, a template Id of 500 gives 501, 502, 503 and so on.
            LotteryData temp = lotterData.Clone();
            temp.GiftBagId = giftBagDatas[i].Id;
            temp.Id = temp.Id + 1;
            lotteryDatas.Add(temp);
            lotterData = temp;
        }


        //获取数据
        HudLottery hud = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
        if (hud == null)
        {
            return;
        }

        //获取未抽中的物品
        List<int> notDropIds = new List<int>();
        // DrawedGifts is looked up by the slots' lottery id; without an entry, or with a null
        // list, an empty list is passed.
        if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(lotteryDatas[0].LotteryId))
        {
            notDropIds = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[lotteryDatas[0].LotteryId];
            if (notDropIds == null)
            {
                notDropIds = new List<int>();
            }
        }

        hud.SetData(lotteryDatas, notDropIds, true);
    }
    #endregion
}
