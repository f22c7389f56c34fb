// Server stand-in (the game's real server is not rebuilt): the web requests (the POST form ReqWebBase sends) and their replies.
//
// Form: opc (WEB_MSG_TYPE number), userid, sid, idg, pv, env, the request's own fields, and hash = md5 (lower-case hex) of
// the field values ordered by field name (default string order) followed by the secret key. A bad hash is refused.
// Reply: "<opc>|<json>|" - ReqWebBase takes the text between the first two '|' and deserializes the Rec* class of the
// type; Result 0 is success (other codes are the ones the client's handlers know), ErrMsg a note, Attach item totals
// the server keeps (medals).
// '|' inside the JSON is written as \u007c so the split stays right; profiles travel URL-encoded as the client decodes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Server
{
    internal class WebApi
    {
        public const string SecretKey = "SECRET_KEY_PLACEHOLDER";
        private const int RobotUidBase = 900000;
        private const int RankAwardPlaces = 20;   // the ranks RankAwardData.csv awards

        private readonly GameServer _server;
        private ServerState S { get { return _server.State; } }

        public WebApi(GameServer server)
        {
            _server = server;
        }

        public string Handle(Dictionary<string, string> form)
        {
            int opc;
            int.TryParse(Get(form, "opc"), out opc);
            object rec;
            if (!HashOk(form))
            {
                rec = Error(-3, "hash error");
            }
            else
            {
                int uid;
                int.TryParse(Get(form, "userid"), out uid);
                lock (S)
                {
                    User u = S.Find(uid);
                    if (u != null)
                    {
                        S.Roll(u);
                    }
                    rec = Dispatch(opc, uid, u, form);
                    S.Persist();
                }
            }
            string json = JsonConvert.SerializeObject(rec).Replace("|", "\\u007c");
            return opc + "|" + json + "|";
        }

        public static string Md5(string s)
        {
            byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(s));
            var sb = new StringBuilder();
            foreach (byte b in h)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        // The same string the client hashes: values in field-name order, then the key.
        private static bool HashOk(Dictionary<string, string> form)
        {
            string data = string.Concat(from kv in form where kv.Key != "hash" orderby kv.Key ascending select kv.Value);
            return Get(form, "hash") == Md5(data + SecretKey);
        }

        private static string Get(Dictionary<string, string> form, string key)
        {
            string v;
            return form.TryGetValue(key, out v) ? v ?? "" : "";
        }

        private static int GetInt(Dictionary<string, string> form, string key)
        {
            int v;
            int.TryParse(Get(form, key), out v);
            return v;
        }

        private static object Error(int code, string msg) { return new { Result = code, ErrMsg = msg }; }

        private static string Encode(string save) { return WebUtility.UrlEncode(save); }

        private object Dispatch(int opc, int uid, User u, Dictionary<string, string> f)
        {
            switch (opc)
            {
                case 1: // REQ_GET_SEVER_LIST (normally answered on the device)
                    return new { Result = 0, serverlist = new[] { new { addr = "http://203.0.113.35:2345", name = "华山", status = 1, type = 0 }, new { addr = "http://203.0.113.35:2345", name = "华山", status = 1, type = 0 } } };
                case 2: // REQ_GET_REG_SERVER
                    return new { Result = 0, serverlist = new[] { new { id = 1, name = "华山", status = 1 } } };
                case 3: // REQ_REG_DEVICE
                    return RegDevice(Get(f, "deviceid"));
                case 4: // REQ_RAND_NAME
                    return new { Result = 0, NameList = S.RandomNames(10) };
                case 5: // REQ_REG_NAME
                    return RegName(f);
                case 6: // REQ_USER_LOGIN
                    return UserLogin(f);
                case 9: // REQ_SERVER_CONTROL
                    return ServerControl(u, Get(f, "deviceid"));
                case 15: // REQ_MAX_PAY_USER (a public ranking: the activities hud asks it before any registration)
                    return MaxPayUser();
            }
            if (u == null)
            {
                return opc == 72 ? Error(-500001, "no such user") : opc == 16 ? Error(-162001, "no such user") : Error(-1, "no such user");
            }
            switch (opc)
            {
                case 7: // REQ_USER_CHANGE_PWD
                    if (string.IsNullOrEmpty(Get(f, "pwd")))
                    {
                        return Error(-1, "empty password");
                    }
                    u.Key = Get(f, "pwd");
                    return new { Result = 0 };
                case 10: // REQ_UPLAOD_USERSAVE
                    if (string.IsNullOrEmpty(Get(f, "usersave")))
                    {
                        return Error(-161001, "empty save");
                    }
                    u.Save = Get(f, "usersave");
                    u.SaveTime = Now();
                    return new { Result = 0 };
                case 11: // REQ_UPLOAD_USERSAVE_BY_ID
                    u.Columns[GetInt(f, "columnid")] = Get(f, "usersave");
                    return new { Result = 0 };
                case 12: // REQ_LOAD_USERSAVE
                    return LoadSave(u, f);
                case 13: // REQ_SAVE_LIST
                    return SaveList(u);
                case 14: // REQ_SAVE_USER_TAGS
                    u.Tags[Get(f, "key")] = Get(f, "value");
                    return new { Result = 0 };
                case 16: // REQ_PICK_CDKEY
                    return PickCdKey(u, Get(f, "cdkey").Trim());
                case 17: // REQ_GET_INVITE_AWARD
                    return InviteAward(u, Get(f, "inviter").Trim());
                case 18: // REQ_MARK_AS_SKILLED_PLAYER
                    u.Skilled = true;
                    return new { Result = 0 };
                case 65: // REQ_EQUIP_CHANGE_FASHION
                    SetFashion(u, "w", Get(f, "wp"));
                    SetFashion(u, "s", Get(f, "ws"));
                    return new { Result = 0 };
                case 72: // REQ_PVP_INFO
                    return PvpInfo(u, Get(f, "deviceid"));
                case 73: // REQ_PVP_CHANGE_MEMBER
                    u.Pvp = new TeamCard[3];
                    for (int i = 0; i < 3; i++)
                    {
                        u.Pvp[i] = new TeamCard { CardId = (byte)GetInt(f, "card" + (i + 1)), CardStar = GetInt(f, "card" + (i + 1) + "star") };
                    }
                    return new { Result = 0 };
                case 74: // REQ_PVP_AWARD
                {
                    int id = GetInt(f, "pvpawardid");
                    bool appr = !u.PvpFlag.ContainsKey(id);
                    u.PvpFlag[id] = 1;
                    return new { Result = 0, content = "", appr = appr, id = id };
                }
                case 75: // REQ_RANK
                {
                    List<User> list = S.PvpRanking();
                    return new { Result = 0, ranklist = list.Take(50).Select((x, i) => new { uid = x.Uid.ToString(), total = x.PvpTotal, card1 = x.Pvp[0].IdStar(), card2 = x.Pvp[1].IdStar(), card3 = x.Pvp[2].IdStar(), pvppoint = x.PvpPoint, name = x.Name, rank = i + 1, win = x.PvpWin }).ToList() };
                }
                case 76: // REQ_GET_MRT_DATA: this season's leaders
                {
                    var top = S.PvpRanking().Where(x => x.PvpTotal > 0).Take(3).Select((x, i) => new { rank = i + 1, total = x.PvpTotal, pvppoint = x.PvpPoint, winrate = (float)x.PvpWin / x.PvpTotal, name = x.Name, card1 = x.Dressed(x.Pvp[0]), card2 = x.Dressed(x.Pvp[1]), card3 = x.Dressed(x.Pvp[2]) }).ToList();
                    // Keyed by season: the client shows the last key + 1 as the current season and reads that key unchecked.
                    return new { Result = 0, ranklist = new Dictionary<int, object> { { 0, top } } };
                }
                case 77: // REQ_START_PVP: where the room server is and the session to present there
                {
                    string session = Guid.NewGuid().ToString("N");
                    _server.Rooms.AddSession(session, u.Uid, string.Equals(Get(f, "matchreal"), "True", StringComparison.OrdinalIgnoreCase));
                    return new { Result = 0, PvpServer = new { SessionId = session, OpResult = 0, RoomIp = _server.RoomAddress } };
                }
                case 78: // REQ_ROBOT
                    return Robot(u);
                case 79: // REQ_PVP_ROBOT_BATTLE_RESULT
                {
                    int[] add = PvpResult(u, GetInt(f, "winuid") == u.Uid, null);
                    return new { Result = 0, WinAddScore = add[0], LoseAddScore = add[1] };
                }
                case 80: // REQ_GET_INTEGRAL_DATA
                    return new { Result = 0, ranklist = S.IntegralRanking().Take(50).Select((x, i) => new { uid = x.Uid, lv = x.Lv, chars = string.Join(";", x.Rank.Select(c => c.IdStar())), point = x.Point, cp = x.Cp, name = x.Name, rank = i + 1, attack = x.SaveInt("Attack"), defence = x.SaveInt("Defence"), health = x.SaveInt("Health") }).ToList() };
                case 81: // REQ_GET_USER_INTEGRAL_DATA
                    if (Moved(u, Get(f, "deviceid")))
                    {
                        return Error(-601001, "logged in on another device");
                    }
                    return new
                    {
                        Result = 0,
                        info = new { uid = u.Uid, point = u.Point, cp = u.Cp, Card1 = u.Dressed(u.Rank[0]), Card2 = u.Dressed(u.Rank[1]), Card3 = u.Dressed(u.Rank[2]), rank = ServerState.RankOf(S.IntegralRanking(), u), metal = u.Metal, flag = u.RankFlag, attack = u.SaveInt("Attack"), defence = u.SaveInt("Defence"), health = u.SaveInt("Health"), dc = u.Challenges }
                    };
                case 82: // REQ_JIFENSHAI_CHANGE_MEMBER: "id:star"
                    u.Rank = new TeamCard[3];
                    for (int i = 0; i < 3; i++)
                    {
                        string[] p = Get(f, "card" + (i + 1)).Split(':');
                        int id = 0, star = 0;
                        int.TryParse(p[0], out id);
                        if (p.Length > 1)
                        {
                            int.TryParse(p[1], out star);
                        }
                        u.Rank[i] = new TeamCard { CardId = (byte)id, CardStar = star };
                    }
                    return new { Result = 0 };
                case 83: // REQ_JIFENSHAI_GET_OPPONENT
                case 84: // REQ_JIFENSHAI_REFRESH_OPPONENT
                    return new { Result = 0, Adversary = Opponents(u) };
                case 85: // REQ_BUY_CHANNENGE_NUM (addnum may be -1: one challenge used)
                {
                    int n = u.Challenges + GetInt(f, "addnum");
                    if (n < 0)
                    {
                        return Error(-1, "no challenges left");
                    }
                    u.Challenges = n;
                    return new { Result = 0, CurNum = n };
                }
                case 86: // REQ_JIFENSHAI_RESULT (refused to a player blacklisted from the integral match)
                    if ((u.BlackList & 4) != 0)
                    {
                        return Error(-612004, "blacklisted");
                    }
                    return IntegralResult(u, GetInt(f, "winuid"), GetInt(f, "loseuid"));
                case 87: // REQ_INTEGRAL_ZHANBAO
                    return new { Result = 0, history = u.History.AsEnumerable().Reverse().Take(20).Select(h => new { time = h.Time, result = h.Result, type = h.Type, point = h.Point, cp = h.Cp, opponent_uid = h.OpponentUid, name = h.Name, chars = h.Chars, dtpoint = h.DtPoint }).ToList() };
                case 88: // REQ_INTEGRAL_RANK_AWARD: once a week, for the current rank among the awarded places
                {
                    int rank = ServerState.RankOf(S.IntegralRanking(), u);
                    int code = rank > 0 && rank <= RankAwardPlaces && u.RankAwardWeek != u.Week ? 1 : 0;
                    if (code == 1)
                    {
                        u.RankAwardWeek = u.Week;
                    }
                    return new { Result = 0, code = code, rank = rank };
                }
                case 89: // REQ_INTEGRAL_DUANWEI_AWARD: once a week, for the current point
                {
                    bool appr = u.DuanWeiAwardWeek != u.Week;
                    u.DuanWeiAwardWeek = u.Week;
                    return new { Result = 0, point = u.Point, appr = appr };
                }
                case 90: // REQ_BUY_INTEGRAL_ITEM
                {
                    int cost = GetInt(f, "metalnum");
                    if (cost > u.Metal)
                    {
                        return Error(-1, "not enough medals");
                    }
                    u.Metal -= cost;
                    u.RankFlag[GetInt(f, "awid")] = 1;
                    return new { Result = 0, id = GetInt(f, "awid").ToString(), appr = true, Attach = new Dictionary<int, int> { { 3, u.Metal } } };
                }
                case 91: // REQ_RESET_INTEGRAL_SHOP
                    u.RankFlag.Clear();
                    return new { Result = 0, appr = true };
                case 92: // REQ_COMBAT_POWER_RANK_LIST
                {
                    List<User> list = S.CpRanking();
                    return new { Result = 0, urank = ServerState.RankOf(list, u), ranklist = list.Take(50).Select((x, i) => new { uid = x.Uid, name = x.Name, lv = x.Lv, rank = i + 1, cnt = x.Praise, cp = x.Cp }).ToList() };
                }
                case 93: // REQ_COMBAT_POWER_PRAISE
                {
                    User t = S.Find(GetInt(f, "targetuid"));
                    if (t == null)
                    {
                        return Error(-1, "no such user");
                    }
                    t.Praise++;
                    return new { Result = 0 };
                }
                case 94: // REQ_DEFAULT_MAIL: the welcome mails (a gift, a notice without attachment), once
                {
                    var mails = new List<Mail>();
                    if (!u.DefaultMailSent)
                    {
                        u.DefaultMailSent = true;
                        mails.Add(AddMail(u, "欢迎少侠", "欢迎来到江湖，这是一份见面礼。", "1:100;2:10000"));
                        mails.Add(AddMail(u, "江湖告示", "七日登录、通关冒险均有好礼，详见活动。", ""));
                    }
                    return new { Result = 0, Mail = mails.Select(m => Bean(u, m)).ToList() };
                }
                case 95: // REQ_MAIL_LIST
                    return new { Result = 0, Mail = u.Mails.Select(m => Bean(u, m)).ToList() };
                case 96: // REQ_PICK_MAIL_ATTACHMENT: "id;id;"
                {
                    var picked = new StringBuilder();
                    foreach (Mail m in MailsIn(u, Get(f, "mail_id")))
                    {
                        if (!m.Picked && !string.IsNullOrEmpty(m.Attachment))
                        {
                            m.Picked = true;
                            picked.Append(m.Id).Append(';');
                        }
                    }
                    return new { Result = 0, PickedMail = picked.ToString() };
                }
                case 97: // REQ_DEL_MAIL
                {
                    var deleted = new StringBuilder();
                    foreach (Mail m in MailsIn(u, Get(f, "mail_id")))
                    {
                        u.Mails.Remove(m);
                        deleted.Append(m.Id).Append(';');
                    }
                    return new { Result = 0, DeleteMail = deleted.ToString() };
                }
            }
            return Error(-2, "request type " + opc + " is not served here");
        }

        private static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        private object RegDevice(string device)
        {
            User u = S.Users.LastOrDefault(x => x.Device == device) ?? S.NewUser(device);
            S.Roll(u);
            return new { Result = 0, Uid = u.Uid.ToString(), Key = u.Key, Name = u.Name, PvpCard1 = u.Pvp[0], PvpCard2 = u.Pvp[1], PvpCard3 = u.Pvp[2], RankCard1 = u.Rank[0], RankCard2 = u.Rank[1], RankCard3 = u.Rank[2] };
        }

        private object RegName(Dictionary<string, string> f)
        {
            string name = Get(f, "name").Trim();
            if (name.Length == 0 || name.Length > 12 || name.IndexOfAny("|;:,\"'\\{}[] ".ToCharArray()) >= 0)
            {
                return Error(-11, "illegal name");
            }
            int uid;
            int.TryParse(Get(f, "uid"), out uid);
            User u = S.Find(uid);
            if (S.Users.Any(x => x.Name == name && x != u))
            {
                return Error(-10, "name taken");
            }
            if (u == null)
            {
                u = S.NewUser(Get(f, "deviceid"));
            }
            u.Name = name;
            u.ServerId = GetInt(f, "sid");
            return new { Result = 0, Uid = u.Uid.ToString(), Key = u.Key, Name = u.Name };
        }

        private object UserLogin(Dictionary<string, string> f)
        {
            User u;
            string type = Get(f, "logintype");
            if (type == "LoginByName")
            {
                u = S.Users.FirstOrDefault(x => x.Name != null && x.Name == Get(f, "name").Trim());
            }
            else if (type == "LoginByUid")
            {
                u = S.Find(GetInt(f, "uid"));
            }
            else
            {
                return Error(-166003, "unknown login type");
            }
            if (u == null || u.Key != Get(f, "pwd") || string.IsNullOrEmpty(u.Save))
            {
                return Error(-166001, "wrong name/id or password");
            }
            string device = Get(f, "deviceid");
            if (device.Length > 0 && !u.Devices.Contains(device))
            {
                if (u.Devices.Count >= 3)
                {
                    return Error(-166002, "bound to 3 devices already");
                }
                u.Devices.Add(device);
            }
            if (device.Length > 0)
            {
                u.Device = device;
            }
            return new { Result = 0, UserSave = Encode(u.Save) };
        }

        private object ServerControl(User u, string device)
        {
            return new
            {
                Result = 0,
                CouldLogin = 1,
                SwitchControl = new { CouldLogin = 1, CG = 1, PvpRealRate = 1f, BeautyClothes = 4, ShuangXiuSound = 1, OneKeyFullLv = 1, LoginBtn = 1, OneKeyJueXueFullStage = 1, RedPacket = 1, LargeGoods = 1, ThreeRMBGoods = 1, Share = 1, SaveBtn = 1, CardName = 1, QQBtn = 1, GenDefaultMail = 1, ADOpen = 0 },
                UserTag = new { BlackListType = u != null ? u.BlackList : 0, DeviceChanged = u != null && Moved(u, device) ? 1 : 0, Pwd = u != null ? u.Key : "" },
                Announcement = new { ID = 1, Content = "少侠好！\n新服开放，每日登录可领七日好礼，通关冒险解锁城中各处。" },
                HuoDong = Events,
                RedPacket = RedPackets,
                AccumulateCharge = Charge
            };
        }

        // The red-envelope cat (ZhaoCaiMao): the n-th envelope costs Cost gold and gives Cost x a random rate in
        // MinProperty..MaxProperty. The top-up event (累计充值): one task per tier, ChargeNum yuan for Awards "id:num;id:num".
        private static readonly object[] RedPackets =
        {
            new { Cost = 10, Min = 12, Max = 20, MinProperty = 1.2f, MaxProperty = 2f },
            new { Cost = 50, Min = 60, Max = 100, MinProperty = 1.2f, MaxProperty = 2f },
            new { Cost = 100, Min = 120, Max = 200, MinProperty = 1.2f, MaxProperty = 2f }
        };

        private static readonly object Charge = new
        {
            ActivityInfo = new { ID = 1, ST = "2020-01-01 00:00:00", ET = "2099-12-31 23:59:59" },
            Awards = new[] { new { Id = 1, ChargeNum = 6f, Awards = "1:60;2:10000" }, new { Id = 2, ChargeNum = 30f, Awards = "1:300;102:10" } }
        };

        // The event banners (HuoDong, shown by PopIndex, highest first): PopType 2 once a day, 3 every login; a tap inside
        // UITriggerArea ("xmin;xmax;ymin;ymax" of the picture) opens the hud named by JumpToUI. Pictures are blank.
        // PopType 0 is not popped: it shows only in the activities hud (isSingleTab: a tab of its own; "chargering": the
        // top-up ranking over it).
        private static readonly object[] Events =
        {
            new { Id = 1, ActivityType = "", StartTime = "2020-01-01 00:00:00", EndTime = "2099-12-31 23:59:59", BgImg = "huodong_1", JumpToUI = "HudLevelMap", UITriggerArea = "0;1;0;1", WebUrl = "", Title = "闯荡江湖", Description = "通关冒险，解锁城中各处", PopType = 2, PopIndex = 2, isSingleTab = false },
            new { Id = 2, ActivityType = "", StartTime = "2020-01-01 00:00:00", EndTime = "2099-12-31 23:59:59", BgImg = "huodong_2", JumpToUI = "", UITriggerArea = "", WebUrl = "", Title = "七日好礼", Description = "每日登录领取奖励", PopType = 3, PopIndex = 1, isSingleTab = false },
            new { Id = 3, ActivityType = "chargering", StartTime = "2020-01-01 00:00:00", EndTime = "2099-12-31 23:59:59", BgImg = "huodong_3", JumpToUI = "HudShop", UITriggerArea = "0;1;0;1", WebUrl = "", Title = "累充排行", Description = "累计充值排行榜", PopType = 0, PopIndex = 0, isSingleTab = true }
        };

        // True when the account was taken over by another device (it registered or logged in there later).
        private static bool Moved(User u, string device)
        {
            return device.Length > 0 && !string.IsNullOrEmpty(u.Device) && u.Device != device;
        }

        private object LoadSave(User u, Dictionary<string, string> f)
        {
            if (u.Key != Get(f, "verify_key"))
            {
                return Error(-161002, "wrong key");
            }
            string save;
            if (!u.Columns.TryGetValue(GetInt(f, "columnid"), out save))
            {
                save = u.Save;
            }
            if (string.IsNullOrEmpty(save))
            {
                return Error(-161001, "no save");
            }
            return new { Result = 0, UserSave = Encode(save) };
        }

        private object SaveList(User u)
        {
            var list = new List<object>();
            if (!string.IsNullOrEmpty(u.Save))
            {
                list.Add(new { Content = Encode(u.Save), SaveTime = u.SaveTime, Cid = 0 });
            }
            foreach (KeyValuePair<int, string> c in u.Columns)
            {
                list.Add(new { Content = Encode(c.Value), SaveTime = u.SaveTime, Cid = c.Key });
            }
            return list.Count == 0 ? Error(-163002, "no save") : new { Result = 0, SaveList = list };
        }

        private object MaxPayUser()
        {
            var top = S.Users.Where(x => x.Name != null && x.SaveInt("Consumption") > 0).OrderByDescending(x => x.SaveInt("Consumption")).Take(10).ToList();
            var map = new Dictionary<int, string>();
            for (int i = 0; i < top.Count; i++)
            {
                map[i + 1] = top[i].Name;
            }
            return new { Result = 0, MaxPayUser = map };
        }

        private object PickCdKey(User u, string code)
        {
            string key = S.CdKeys.Keys.FirstOrDefault(k => string.Equals(k, code, StringComparison.OrdinalIgnoreCase));
            if (key == null)
            {
                return Error(-162002, "no such code");
            }
            if (u.UsedCdKeys.Contains(key))
            {
                return Error(-162005, "already used by this user");
            }
            if (S.OneUse.Contains(key) && S.UsedCodes.Contains(key))
            {
                return Error(-162003, "code already used");
            }
            u.UsedCdKeys.Add(key);
            S.UsedCodes.Add(key);
            return new { Result = 0, Content = S.CdKeys[key] };
        }

        private object InviteAward(User u, string inviter)
        {
            int id;
            User o = int.TryParse(inviter, out id) ? S.Find(id) : null;
            if (o == null)
            {
                return Error(-170001, "no such player");
            }
            if (o == u)
            {
                return Error(-170004, "own id");
            }
            if (!o.Skilled)
            {
                return Error(-170002, "not an old player");
            }
            if (o.InviteCount >= 20)
            {
                return Error(-170003, "inviter used up");
            }
            if (u.InviteAwardTaken)
            {
                return Error(-170005, "already taken");
            }
            u.InviteAwardTaken = true;
            o.InviteCount++;
            return new { Result = 0, Awards = "1:50;2:5000", InviteCnt = o.InviteCount };
        }

        private static void SetFashion(User u, string kind, string json)
        {
            Dictionary<byte, int> map = null;
            try
            {
                map = JsonConvert.DeserializeObject<Dictionary<byte, int>>(json);
            }
            catch (JsonException)
            {
            }
            if (map != null)
            {
                foreach (KeyValuePair<byte, int> kv in map)
                {
                    u.Fashion[kind + kv.Key] = kv.Value;
                }
            }
        }

        private object PvpInfo(User u, string device)
        {
            if (Moved(u, device))
            {
                return Error(-500002, "logged in on another device");
            }
            return new
            {
                Result = 0,
                pvpinfo = new { total = u.PvpTotal, win = u.PvpWin, card1 = u.Dressed(u.Pvp[0]), card2 = u.Dressed(u.Pvp[1]), card3 = u.Dressed(u.Pvp[2]), pvppoint = u.PvpPoint, flag = u.PvpFlag, dc = u.PvpDay, wc = u.PvpWeek, rank = ServerState.RankOf(S.PvpRanking(), u), seasonid = 1 }
            };
        }

        // A duel result: [win add, lose add] as shown on the settle screen; the other side is updated too when it is a user.
        public int[] PvpResult(User u, bool won, User other)
        {
            User winner = won ? u : other, loser = won ? other : u;
            int lose = loser != null ? Math.Min(10, loser.PvpPoint) : 10;
            foreach (User x in new[] { u, other })
            {
                if (x == null)
                {
                    continue;
                }
                S.Roll(x);
                x.PvpTotal++;
                x.PvpDay++;
                x.PvpWeek++;
                if (x == winner)
                {
                    x.PvpWin++;
                    x.PvpPoint += 20;
                }
                else
                {
                    x.PvpPoint -= lose;
                }
            }
            return new[] { 20, -lose };
        }

        // A copy of another player's duel team (or of the player's own when nobody else has one).
        private object Robot(User u)
        {
            List<User> others = S.PvpRanking().Where(x => x != u).ToList();
            User src = others.Count > 0 ? others[ServerState.Roll(0, others.Count)] : u;
            TeamCard[] team = src.Pvp != null && src.Pvp[0].CardId != 0 ? src.Pvp : u.Pvp;
            return new
            {
                Result = 0,
                name = S.RandomNames(1).FirstOrDefault() ?? "无名",
                card1 = src.Dressed(team[0]),
                card2 = src.Dressed(team[1]),
                card3 = src.Dressed(team[2]),
                attack = src.SaveInt("Attack"),
                defence = src.SaveInt("Defence"),
                health = src.SaveInt("Health"),
                uid = RobotUidBase + ServerState.Roll(1, 99999),
                point = Math.Max(0, u.PvpPoint + ServerState.Roll(-30, 31))
            };
        }

        // Three integral opponents: the players nearest in points, then copies of the player's own team.
        private List<object> Opponents(User u)
        {
            var list = new List<object>();
            List<User> ranking = S.IntegralRanking();
            foreach (User x in ranking.Where(x => x != u).OrderBy(x => Math.Abs(x.Point - u.Point)).Take(3))
            {
                list.Add(Adversary(x.Lv, x.Uid, x.Name, x, x.Rank, x.Point, ServerState.RankOf(ranking, x)));
            }
            while (list.Count < 3)
            {
                list.Add(Adversary(u.Lv, RobotUidBase + ServerState.Roll(1, 99999), S.RandomNames(1).FirstOrDefault() ?? "无名", u, u.Rank, Math.Max(0, u.Point + ServerState.Roll(-50, 51)), 0));
            }
            return list;
        }

        private static object Adversary(int lv, int uid, string name, User stats, TeamCard[] team, int point, int rank)
        {
            return new { Lv = lv, Uid = uid, Name = name, card1 = stats.Dressed(team[0]), card2 = stats.Dressed(team[1]), card3 = stats.Dressed(team[2]), Point = point, Rank = rank, attack = stats.SaveInt("Attack"), defence = stats.SaveInt("Defence"), health = stats.SaveInt("Health") };
        }

        private object IntegralResult(User u, int winUid, int loseUid)
        {
            bool won = winUid == u.Uid;
            User other = S.Find(won ? loseUid : winUid);
            User winner = won ? u : other, loser = won ? other : u;
            int lose = loser != null ? Math.Min(8, loser.Point) : 8;
            foreach (User x in new[] { u, other })
            {
                if (x == null)
                {
                    continue;
                }
                S.Roll(x);
                bool w = x == winner;
                x.Point += w ? 15 : -lose;
                x.Metal += w ? 10 : 5;
                User y = x == u ? other : u;
                x.History.Add(new Battle
                {
                    Time = Now(),
                    Result = w ? 1 : -1,
                    Type = x == u ? 1 : 0,
                    Point = x.Point,
                    Cp = y != null ? y.Cp : 0,
                    OpponentUid = y != null ? y.Uid : (won ? loseUid : winUid),
                    Name = y != null ? y.Name : "",
                    Chars = y != null ? string.Join(";", y.Rank.Select(c => c.IdStar())) : string.Join(";", u.Rank.Select(c => c.IdStar())),
                    DtPoint = w ? 15 : -lose
                });
            }
            return new { Result = 0, WinAddScore = 15, LoseAddScore = -lose };
        }

        private Mail AddMail(User u, string title, string content, string attachment)
        {
            var m = new Mail { Id = S.NextMailId++, Title = title, Content = content, Attachment = attachment, SendTime = DateTime.Now };
            u.Mails.Add(m);
            return m;
        }

        private static object Bean(User u, Mail m)
        {
            return new { Id = m.Id, Send_ID = "系统", Receive_ID = u.Uid.ToString(), Title = m.Title, Content = m.Content, Attachment = m.Attachment, Send_Time = m.SendTime, IsPicked = m.Picked };
        }

        private static List<Mail> MailsIn(User u, string ids)
        {
            var set = new HashSet<string>(ids.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            return u.Mails.Where(m => set.Contains(m.Id.ToString())).ToList();
        }
    }
}
