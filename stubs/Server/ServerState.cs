// Server stand-in (the game's real server is not rebuilt): what it keeps per user, saved as one JSON file in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    // A hero in a lineup, as the client's CardInfo reads it.
    public class TeamCard
    {
        public byte CardId;
        public int CardStar;
        public int WeaponId;
        public int SkinId;

        public string IdStar() { return CardId + ":" + CardStar; }
    }

    public class Mail
    {
        public int Id;
        public string Title;
        public string Content;
        public string Attachment;     // "itemId:count;itemId:count"
        public DateTime SendTime;
        public bool Picked;
    }

    public class Battle                // one line of the integral match history (战报)
    {
        public string Time;
        public int Result;             // 1 won, -1 lost (as IntegralZhaoBaoItem reads them)
        public int Type;               // 1 attacked, 0 was attacked
        public int Point;              // the points after the fight
        public int Cp;
        public int OpponentUid;
        public string Name;
        public string Chars;
        public int DtPoint;            // the points won or lost
    }

    public class User
    {
        public int Uid;
        public string Name;            // null until REQ_REG_NAME
        public string Key;             // the password (verify key)
        public string Device;          // the device that registered or last logged in
        public List<string> Devices = new List<string>();
        public int ServerId;
        public string Save;            // the uploaded profile (RecLogin JSON), as sent
        public string SaveTime;
        public Dictionary<int, string> Columns = new Dictionary<int, string>();   // saves uploaded by column id
        public Dictionary<string, string> Tags = new Dictionary<string, string>();
        public Dictionary<string, int> Fashion = new Dictionary<string, int>();   // "w<card>" / "s<card>" -> item id
        public List<Mail> Mails = new List<Mail>();
        public bool DefaultMailSent;
        public int Praise;             // likes received
        public bool Skilled;           // marked as an old (skilled) player who can invite
        public int InviteCount;
        public bool InviteAwardTaken;
        public int BlackList;          // blacklist bits as UserTag.BlackListType carries them (4 = integral match, ...); set by the operator
        public HashSet<string> UsedCdKeys = new HashSet<string>();

        // Duel (PvP)
        public TeamCard[] Pvp;
        public int PvpPoint;
        public int PvpTotal;
        public int PvpWin;
        public int PvpDay;             // fights today / this week
        public int PvpWeek;
        public Dictionary<int, int> PvpFlag = new Dictionary<int, int>();

        // Integral match (JiFenShai)
        public TeamCard[] Rank;
        public int Point;
        public int Metal;
        public int Challenges = -1;    // remaining today; -1 = not set yet
        public Dictionary<int, int> RankFlag = new Dictionary<int, int>();
        public string RankAwardWeek;
        public string DuanWeiAwardWeek;
        public List<Battle> History = new List<Battle>();

        public string Day;             // the day the daily counters belong to
        public string Week;

        // Values read from the uploaded profile.
        public int SaveInt(string field)
        {
            JObject info = SaveInfo();
            JToken t = info != null ? info[field] : null;
            return t != null && (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) ? (int)t : 0;
        }

        public JObject SaveInfo()
        {
            if (string.IsNullOrEmpty(Save))
            {
                return null;
            }
            try
            {
                return JObject.Parse(Save)["UserInfo"] as JObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public int Lv { get { return Math.Max(1, SaveInt("Lv")); } }

        // The client's single fighting capacity: 3.5 attack + 11.7 defence + health.
        public int Cp { get { return (int)(3.5f * SaveInt("Attack") + 11.7f * SaveInt("Defence") + SaveInt("Health")); } }

        // The game's heroes (CardData), which fill a default lineup after the player's own.
        public static readonly int[] Heroes = { 102, 138, 103 };

        // The lineup the profile is using (CurCard1..3 with their stars), filled up to three with the player's other
        // heroes and then the game's, as the default for PvP and integral; the game's heroes while no save is held
        // (the duel's and the integral match's first visit asks before the save goes up); empty while a save holds no lineup.
        public TeamCard[] SaveLineup()
        {
            JObject info = SaveInfo();
            JObject owned = info != null ? info["Cards"] as JObject : null;
            var ids = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                JToken id = info != null ? info["CurCard" + (i + 1)] : null;
                if (id != null && id.Type == JTokenType.Integer && (int)id != 0 && !ids.Contains((int)id))
                {
                    ids.Add((int)id);
                }
            }
            if (ids.Count > 0 || info == null)
            {
                IEnumerable<int> own = owned != null ? owned.Properties().Where(p => p.Value.Type == JTokenType.Integer && (int)p.Value > 0).Select(p => int.Parse(p.Name)) : Enumerable.Empty<int>();
                ids.AddRange(own.Concat(Heroes).Distinct().Where(id => !ids.Contains(id)).ToList());
            }
            var cards = new TeamCard[3];
            for (int i = 0; i < 3; i++)
            {
                cards[i] = new TeamCard();
                if (i >= ids.Count)
                {
                    continue;
                }
                cards[i].CardId = (byte)ids[i];
                JToken star = owned != null ? owned[ids[i].ToString()] : null;
                cards[i].CardStar = star != null && star.Type == JTokenType.Integer ? (int)star : 1;
            }
            return cards;
        }

        public TeamCard Dressed(TeamCard c)
        {
            int w, s;
            return new TeamCard
            {
                CardId = c.CardId,
                CardStar = c.CardStar,
                WeaponId = Fashion.TryGetValue("w" + c.CardId, out w) ? w : c.WeaponId,
                SkinId = Fashion.TryGetValue("s" + c.CardId, out s) ? s : c.SkinId
            };
        }
    }

    public class ServerState
    {
        public const int DailyChallenges = 5;

        public int NextUid = 10001;
        public int NextMailId = 1;
        public List<User> Users = new List<User>();
        // Gift codes: code -> "itemId:count;..." (Content of RecPickCDKey). A code listed in OneUse works for one user only.
        public Dictionary<string, string> CdKeys = new Dictionary<string, string>
        {
            { "WELCOME", "1:100;2:5000" },
            { "GIFT2016", "1:50;4:20" }
        };
        public List<string> OneUse = new List<string> { "GIFT2016" };
        public HashSet<string> UsedCodes = new HashSet<string>();

        [JsonIgnore] public string File;

        public static ServerState Load(string dataDir)
        {
            Directory.CreateDirectory(dataDir);
            string file = Path.Combine(dataDir, "server.json");
            ServerState s = System.IO.File.Exists(file)
                ? JsonConvert.DeserializeObject<ServerState>(System.IO.File.ReadAllText(file), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace })
                : new ServerState();
            s.File = file;
            return s;
        }

        public void Persist()
        {
            string tmp = File + ".tmp";
            System.IO.File.WriteAllText(tmp, JsonConvert.SerializeObject(this, Formatting.Indented));
            System.IO.File.Move(tmp, File, true);
        }

        public User Find(int uid) { return Users.FirstOrDefault(u => u.Uid == uid); }

        public User NewUser(string device)
        {
            var u = new User { Uid = NextUid++, Key = NewKey(), Device = device };
            if (!string.IsNullOrEmpty(device))
            {
                u.Devices.Add(device);
            }
            Users.Add(u);
            return u;
        }

        private static readonly Random Rng = new Random();

        public static int Roll(int min, int max) { lock (Rng) { return Rng.Next(min, max); } }

        public static string NewKey()
        {
            const string chars = "abcdefghjkmnpqrstuvwxyz23456789";
            var c = new char[6];
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = chars[Roll(0, chars.Length)];
            }
            return new string(c);
        }

        // Daily and weekly counters start again on a new day / week.
        public void Roll(User u)
        {
            DateTime now = DateTime.Now;
            string day = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            string week = WeekKey(now);
            if (u.Day != day)
            {
                u.Day = day;
                u.PvpDay = 0;
                u.PvpFlag.Clear();
                u.Challenges = DailyChallenges;
            }
            if (u.Week != week)
            {
                u.Week = week;
                u.PvpWeek = 0;
            }
            if (u.Challenges < 0)
            {
                u.Challenges = DailyChallenges;
            }
            if (u.Pvp == null || u.Pvp[0].CardId == 0)
            {
                u.Pvp = u.SaveLineup();
            }
            if (u.Rank == null || u.Rank[0].CardId == 0)
            {
                u.Rank = u.SaveLineup();
            }
        }

        public static string WeekKey(DateTime t)
        {
            return t.Year + "-" + ISOWeek.GetWeekOfYear(t);
        }

        // Ranks by PvP point / integral point (1 = first); only users with a name and a full lineup are ranked.
        public List<User> PvpRanking()
        {
            return Users.Where(u => u.Name != null && u.Pvp != null && u.Pvp.All(c => c.CardId != 0))
                .OrderByDescending(u => u.PvpPoint).ThenBy(u => u.Uid).ToList();
        }

        public List<User> IntegralRanking()
        {
            return Users.Where(u => u.Name != null && u.Rank != null && u.Rank.All(c => c.CardId != 0))
                .OrderByDescending(u => u.Point).ThenBy(u => u.Uid).ToList();
        }

        public List<User> CpRanking()
        {
            return Users.Where(u => u.Name != null && u.Save != null).OrderByDescending(u => u.Cp).ThenBy(u => u.Uid).ToList();
        }

        public static int RankOf(List<User> list, User u)
        {
            int i = list.IndexOf(u);
            return i < 0 ? 0 : i + 1;
        }

        private static readonly string[] Surnames = { "李", "王", "张", "刘", "陈", "杨", "赵", "黄", "周", "吴", "林", "萧", "叶", "慕容", "欧阳", "上官" };
        private static readonly string[] Given = { "逍遥", "无忌", "青云", "长风", "子龙", "若水", "寒烟", "飞雪", "天行", "剑心", "明月", "云飞", "小宝", "如玉", "惊鸿", "少侠" };

        // Names no user has taken yet.
        public List<string> RandomNames(int n)
        {
            var names = new List<string>();
            for (int tries = 0; names.Count < n && tries < 200; tries++)
            {
                string name = Surnames[Roll(0, Surnames.Length)] + Given[Roll(0, Given.Length)];
                if (!names.Contains(name) && !Users.Any(u => u.Name == name))
                {
                    names.Add(name);
                }
            }
            return names;
        }
    }
}
