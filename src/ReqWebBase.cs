/*
 * Sends one web request of a given message type and turns the reply into a typed result object.
 * HttpRequest blocks a second request of a type that is still in flight, then either hands the
 * request object to a broadcast listener or builds a form POST through the virtual CreateRequest,
 * signs it with an MD5 "hash" field and sends it under a 6-second timer. Replies and timeouts both
 * end in OnRequestFinished, which clears the in-flight entry and the timer, splits and
 * deserializes the body by message type, applies item changes, broadcasts the result and fires the
 * one-shot callbacks. Subclasses set WebMsgType in HttpRequest and add their own fields by
 * overriding CreateRequest.
 */
using BestHTTP;
using Broadcast;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReqWebBase
{
    public string gamedata = string.Empty;

	//请求的消息类型
	public WEB_MSG_TYPE WebMsgType;
	/// <summary>
	/// Overwritten on every send: from ProxyUser when InitUserId is false, otherwise -1, so values
	/// set by callers do not survive.
	/// </summary>
	public int UserId;
    /// <summary>
    /// Refreshed from ProxyUser at the start of each HttpRequest and sent as the "sid" field.
    /// </summary>
    public int ServerID;
	/// <summary>
	/// One-shot: cleared after it runs, so a reused instance needs it set again.
	/// </summary>
	public Callback ReqSuccessCallback = null;
	/// <summary>
	/// One-shot like the success callback; it receives the server Result code, or 0 for a timeout,
	/// transport error or parse failure.
	/// </summary>
	public Action<int> ReqFailedCallback = null;
	/// <summary>
	/// Lets a request go out even while another of the same WebMsgType is still in flight.
	/// </summary>
	public bool ForceReq = false;
    public bool MustWebServer = false;//用于一些严格分区需求,不受登录服推送开关影响,需要发送到WebServer的.(例如处理加钱加元宝之类的,要通过游戏服校验过来的)
    public bool InitUserId = false;//如果是登录验证消息,UserId填-1发。
		
	/// <summary>
	/// Kept only on the direct HTTP path, so ReqFailed has something to abort and dispose.
	/// </summary>
	private HTTPRequest request = null;

    /// <summary>
    /// Static, so a single timer slot is shared by every request instance.
    /// </summary>
    public static int TimeOutIndex = 0;
    /// <summary>
    /// Static set of message types in flight; a type is added when sent and removed by either
    /// OnRequestFinished overload.
    /// </summary>
    public static List<WEB_MSG_TYPE> RequestingMsgTypes = new List<WEB_MSG_TYPE>();

    public virtual void HttpRequest()
    {
        // A repeat call while the type is listed is dropped silently, with no callback at all,
        // unless ForceReq is set.
        if (RequestingMsgTypes.Contains(this.WebMsgType) && !ForceReq)
        {
            return;
        }
        // A forced repeat does not add a second entry, so the first finish of that type unlists
        // it.
        if (!RequestingMsgTypes.Contains(this.WebMsgType))
        {
            RequestingMsgTypes.Add(this.WebMsgType);
        }
        ServerID = ProxyUser.Instance.ServerId;
        // On this path no timer starts and no HTTP call is made here; the type stays listed until
        // some listener calls OnRequestFinished.
        if (ConfigManager.Instance.WebServerMonitor && !MustWebServer)
        {
            if (!InitUserId)
            {
                UserId = ProxyUser.Instance.UserId;
            }
            else
            {
                UserId = -1;
            }
            // The message name is "Web_" plus the enum name, for example "Web_REQ_RANK" for
            // REQ_RANK.
            BroadcastMsg.Instance.Broadcast<ReqWebBase>("Web_" + this.WebMsgType.ToString(), this);    //通过弱网接口统一发布
        }
        else
        {
            // Because TimeOutIndex is static, starting a request cancels the pending timer of
            // whichever request set it last.
            GameRunningData.Instance.RemoveTimer(TimeOutIndex);
            // Six seconds is shorter than the 10-second HTTP timeouts set in CreateRequest, so
            // this timer usually reports a slow request first.
            TimeOutIndex = GameRunningData.Instance.Timer(6f, TimeOut);
            // CreateRequest must run before the hash step so that fields added by subclass
            // overrides are covered by the hash.
            request = this.CreateRequest();
            this._calcMd5Field(ref request);
            request.Send();
        }
    }

    /// <summary>
    /// Builds the hash by joining field values in ascending key order, appending
    /// Constant.SECRET_KEY, taking Md5Hash and adding the result as the "hash" field; a null
    /// request or a request without fields is left unsigned.
    /// </summary>
    private void _calcMd5Field(ref HTTPRequest request)
    {
        if (request == null)
        {
            return;
        }
        BestHTTP.Forms.HTTPFormBase fields = request.GetFields();
        if(fields == null)
        {
            return;
        }
        Dictionary<string, string> map = new Dictionary<string, string>();
        // Field names must be unique: Dictionary.Add throws on a repeated name, and the exception
        // is not caught here.
        for (int i = 0; i < fields.Fields.Count; i++)
        {
            map.Add(fields.Fields[i].Name, fields.Fields[i].Text);
        }
        // Keys are ordered with the default string comparer; only the values enter the hash, and
        // the keys only fix their order.
        var sortedDict = from entry in map orderby entry.Key ascending select entry;
        string originalData = string.Empty;
        foreach (var kp in sortedDict)
        {
            // Example: fields opc=12, idg=x, userid=7 sort to idg, opc, userid, giving "x127"
            // before the constant is appended.
            originalData += kp.Value; //md5是拼接value
        }
        string hash = (originalData + Constant.SECRET_KEY).Md5Hash();
        // Added after hashing, so the hash field is not part of its own input.
        request.AddField("hash", hash);
    }

	/// <summary>
	/// Handles a parsed reply, from the HTTP overload below or from any caller that already holds a
	/// RecWebBase, such as a listener on the broadcast path.
	/// </summary>
	public virtual void OnRequestFinished(RecWebBase rec)
	{
        // Removes whatever timer TimeOutIndex now holds and unlists the type, so a new request of
        // this type can be sent.
        GameRunningData.Instance.RemoveTimer(TimeOutIndex);

        if (RequestingMsgTypes.Contains(this.WebMsgType))
        {
            RequestingMsgTypes.Remove(this.WebMsgType);
        }
        // Each Attach entry is an item id and a number passed to Common.UpdateItemNumber; ids of
        // zero or below are skipped.
        if (rec.Attach != null && rec.Attach.Count > 0)
        {
            foreach (KeyValuePair<int, int> kvp in rec.Attach)
            {
                if (kvp.Key > 0)
                {
                    Common.UpdateItemNumber(kvp.Key, kvp.Value);
                }
            }
        }

        // Listeners receive the result before either callback runs.
        this.Broadcast(rec);
        // Result 0 means success; the success callback runs once and is cleared.
        if (this.ReqSuccessCallback != null && rec.Result == 0)
        {
            this.ReqSuccessCallback();
            this.ReqSuccessCallback = null;
        }
        else if(ReqSuccessCallback != null)
        {
            // The failure callback runs only when a success callback was still set; with none set,
            // a nonzero Result triggers neither callback.
            ReqFailed(rec.Result);
        }

        // Sent after every parsed reply, whatever its Result.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
	}

	/// <summary>
	/// BestHTTP completion callback, also reached from TimeOut with both arguments null, which
	/// leads to ReqFailed(0).
	/// </summary>
	public virtual void OnRequestFinished(HTTPRequest request, HTTPResponse response)
	{
        GameRunningData.Instance.RemoveTimer(TimeOutIndex);

        if (RequestingMsgTypes.Contains(this.WebMsgType))
        {
            RequestingMsgTypes.Remove(this.WebMsgType);
        }

        // Util.hasException decides whether the response counts as a transport or HTTP failure;
        // both cases report code 0.
        if (request == null || Util.hasException(request, response))
        {
            ReqFailed(0);
            return;
        }

        // The payload is the text between the first and second '|'; see Split.
        string reqStr = Split(response.DataAsText);
        // An empty or unsplittable body is only logged: no callback runs and the request is not
        // aborted.
        if (string.IsNullOrEmpty(reqStr))
        {
            Debug.LogError(this.WebMsgType + "字符不合法，为空");
            return;
        }

	    try
	    { 
            // A null result means the message type matched no branch in DeserializeObject; that
            // case goes to Util.NetWorkError instead of the failure callback.
            RecWebBase rec = DeserializeObject(this.WebMsgType, reqStr);
            if (rec == null)
            {
                Util.NetWorkError();
            }
            else
            {
                this.OnRequestFinished(rec);	
            }
	    }
	    catch (Exception err)
	    {
            // JSON errors and any exception thrown by the handling in OnRequestFinished(rec),
            // including callbacks and listeners, end up here as a failure with code 0.
            Debug.LogError(this.WebMsgType + " : web端解析异常:" + err.ToString());
            ReqFailed(0);
	    }
	}

    /// <summary>
    /// Runs the failure callback once, then aborts and disposes the stored HTTP request.
    /// </summary>
    public void ReqFailed(int errorResult)
    {
        if (this.ReqFailedCallback != null)
        {
            this.ReqFailedCallback(errorResult);
            this.ReqFailedCallback = null;
        }
        // The stored request is only set on the direct HTTP path; on the broadcast path there is
        // nothing to abort.
        if (this.request != null)
        {
            this.request.Abort();
            this.request.Dispose();
        }
    }

    /// <summary>
    /// Builds the common POST form; returns null when HttpPath is empty, and overrides add their
    /// fields to what this returns.
    /// </summary>
    public virtual HTTPRequest CreateRequest()
    {
        if(string.IsNullOrEmpty(ConfigManager.Instance.HttpPath))
        {
            return null;
        }
        // The completion callback is the HTTPRequest/HTTPResponse overload of OnRequestFinished.
        HTTPRequest request = new HTTPRequest(new Uri(ConfigManager.Instance.HttpPath), HTTPMethods.Post, OnRequestFinished);
       
        request.Timeout = TimeSpan.FromSeconds(10);
        request.ConnectTimeout = TimeSpan.FromSeconds(10);
        // Repeats the UserId choice from HttpRequest because on this path it is made only here,
        // just before the "userid" field is written.
        if (!this.InitUserId)
        {
            this.UserId = ProxyUser.Instance.UserId;
        }
        else
        {
            this.UserId = -1;
        }
        // The base fields are idg, opc, userid, sid, pv and env, and all of them take part in the
        // hash.
        request.AddField("idg", Constant.IDG);
        // The opcode is the numeric enum value, not its name.
        request.AddField("opc", ((int)this.WebMsgType).ToString());
        request.AddField("userid", this.UserId.ToString());
        request.AddField("sid", this.ServerID.ToString());
        request.AddField("pv", ConfigManager.Instance.WebProtocolVersion);

        // The env field takes Constant.PRD or Constant.DEV depending on the PRD config flag.
        if(ConfigManager.Instance.PRD)
        {
            request.AddField("env", Constant.PRD);
        }
        else
        {
            request.AddField("env", Constant.DEV);
        }

        if (!string.IsNullOrEmpty(this.gamedata))
        {
            
        }

        return request;
    }

	/// <summary>
	/// Example: "0|{json}|x" gives "{json}"; text with no '|' gives null, which the caller treats
	/// as an empty body.
	/// </summary>
	public string Split(string str)
    {
        string[] splitStr = str.Split('|');
        if (splitStr != null && splitStr.Length > 1)
        {
            return splitStr[1];
        }
        return null;
    }

    /// <summary>
    /// 继承该方法需要broadcast obj
    /// </summary>
	public virtual void Broadcast(RecWebBase rec)
	{
        // The message name is the bare enum name, for example "REQ_RANK", unlike the "Web_" prefix
        // used for outgoing requests.
        BroadcastMsg.Instance.Broadcast<RecWebBase>(this.WebMsgType.ToString(), rec);
	}

    //超时处理函数 
    private void TimeOut()
    {
        // Goes through the same path as a failed HTTP response, so the failure callback gets 0 and
        // the type is unlisted.
        OnRequestFinished(null, null);
    }

    /// <summary>
    /// Chooses the result class to deserialize into from the message type; a type with no matching
    /// branch returns null.
    /// </summary>
    public RecWebBase DeserializeObject(WEB_MSG_TYPE webMsgType, string str)
    {
        RecWebBase rec = null;
        // Only the first matching branch runs, so a later branch that tests the same type is never
        // reached.
        if (webMsgType == WEB_MSG_TYPE.REQ_GET_ACHIEVEMENT_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetAchievementData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_CHARACTER_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetCharacterData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_COIN_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetCoinData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_DAILY_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetDailyData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_GAME_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetGameData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetIntegralData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_LEVEL_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetLevelData>(str);
		}
		else if (webMsgType == WEB_MSG_TYPE.REQ_GET_MRT_DATA)
		{
			rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetMrtData>(str);
		}
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_SEVER_LIST)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetSeverList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_SYSTEM_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetSystemData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetUserIntegralData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_USER_OTHER_INFO_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetUserOtherInfoData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_WEAPON_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetWeaponData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecIntegralZhanBao>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_LOGIN_WEB)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecLogin>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RANK)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRank>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecResetIntegralShop>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ROBOT)
        {
            if (ProxyRoom.Instance.PhotonLog)
            {
            }
        
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRobot>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_ACHIEVEMENT_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendAchievementData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_CHARACTER_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendCharacterData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SENDCOINDATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendCoinData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_DAILY_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendDailyData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_GAME_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendGameData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_LEVEL_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendLevelData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_SYSTEM_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendSystemData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_USER_OTHER_INFO_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendUserOtherInfoData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SEND_WEAPON_DATA)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSendWeaponData>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_START_PVP)
        {
            if (ProxyRoom.Instance.PhotonLog)
            {
                // With the PhotonLog flag on, the raw PvP start reply is written to the error log
                // before parsing.
                Debug.LogError(str);
            }
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecStartPvp>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PVP_AWARD)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPVPAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PVP_INFO)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPVPInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecIntegralRankAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecIntegralDuanWeiAward>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecBuyIntegralShopItem>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPvpChangeMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecJiFenShaiChangeMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecJiFenShaiGetOpponent>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecJiFenShaiRefreshOpponent>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecJiFenShaiResult>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSingleChangeMember>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecEquipUpgradeStep>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecEquipUpgradeLevel>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecWugongUpgradeStep>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecWuGongUpgradeLevel>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PASS_LEVEL)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPassLevel>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecAttackDefenceHealth>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_PASS_RESOURCE)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPassResource>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecResourceLevelInfo>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_REG_DEVICE)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRegDevice>(str);
        }
		else if (webMsgType == WEB_MSG_TYPE.REQ_REG_NAME)
		{
			rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRegName>(str);
		}
		else if(webMsgType == WEB_MSG_TYPE.REQ_RAND_NAME)
		{
			rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRandName>(str);
		}
		else if (webMsgType == WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecCardUpgradeStar>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_CHANGE_WUGONG)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecChangeWuGong>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecChangeBattleCards>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecAttackDefenceHealth>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_USE_TILI)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecUseTiLi>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_ADD_TILI)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecAddTiLi>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPvpRobotBattleResult>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecBeautyShuangxiu>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BEAUTY_GIVE)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecBeautyGive>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecBeautyReceiveHappinessAward>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecBeautyReciiveTiLi>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BEAUTY_ADDSHUANGXIUCNT)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecBeautyAddShuangXiuCnt>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_ADD_ITEMS)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecAddItems>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_MAIL_LIST)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecMailList>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_DEL_MAIL)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecDelMail>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPickMailAttachment>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_EXCHANGE_ITEM)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecExchangeItem>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecCombatPowerRankList>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecCombatPowerParise>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_SERVER_CONTROL)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecServerControl>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_ADD_CONSUMPTION)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecAddConsumption>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRecordDrawGifts>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_RESET_STAGE_NUM)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecResetStageNum>(str);
        }
        else if(WebMsgType == WEB_MSG_TYPE.REQ_RESET_NUM)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecResetNum>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRecordSoldGiftBags>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecResetShuangXiuCnt>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecResetSoldGiftBags>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetWeekDailyReward>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecBuyChallengeNum>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecResetDrawedGifts>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_BECOME_VIP)
        {
            // REQ_BECOME_VIP replies are parsed as RecFinishTaskFlag.
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecFinishTaskFlag>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecFinishDailyTaskBoxFlag>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecUploadUserSave>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_LOAD_USERSAVE)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecLoadUserSave>(str);
        }
        else if(WebMsgType == WEB_MSG_TYPE.REQ_PICK_CDKEY)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecPickCDKey>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_SAVE_LIST)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSaveList>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_UPLOAD_USERSAVE_BY_ID)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecUploadUserSaveById>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_SAVE_USER_TAGS)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecSaveUserTags>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_USER_LOGIN)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecUserLogin>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_USER_CHANGE_PWD)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecChangePwd>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_GET_INVITE_AWARD)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetInviteAward>(str);
        }
        else if (WebMsgType == WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecMarKAsOldPlayer>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecEquipChangeFashion>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_FASHION)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecEquipWeapon>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecEquipGainWeapon>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_GET_REG_SERVER)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecGetRegSeverList>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_MAX_PAY_USER)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecMaxPayUser>(str);
        }
        else if (webMsgType == WEB_MSG_TYPE.REQ_DEFAULT_MAIL)
        {
            rec = Newtonsoft.Json.JsonConvert.DeserializeObject<RecDefaultMailL>(str);
        }

        // The result is the declared subclass returned as RecWebBase; overrides of Broadcast can
        // cast it back to that type.
        return rec;
    }

}
