/*
 * The integral match and the leaderboard are run against a file-backed server: each device is a
 * fresh temp folder with prefs.json and server/server.json, and a second player is made by copying
 * one device's server.json into a new folder and registering there, so both players sit in one
 * Users array. Device starts the game once, then edits the saved login reply in prefs.json to give
 * stages 1-9 and three heroes at a chosen star; Registered also registers and opens the match.
 * Town starts a session with a per-folder device id and an optional server time, both passed
 * through environment variables before Play is built. Results are read from the huds with Label,
 * from the profile with Info, and from server.json with User.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The integral match (武林大会) and the combat-power leaderboard, on players who passed adventure level 9 with
/// three heroes. Other players come the way real ones do: another device registers on a copy of the same server data.
/// </summary>
public class IntegralTests
{
    const string Huds = "UI Root/AllHuds/ShowHudRoot";
    const string Menu = Huds + "/HudMainMenu";
    /// <summary>
    /// T is the town's common panel that holds the integral match and leaderboard entries; M is the
    /// match hud that most other paths hang from.
    /// </summary>
    const string T = Huds + "/HudMain/NoNestCommonPanel";
    const string M = Huds + "/HudIntegralMatch";
    const string Bottom = M + "/ContentRoot/IntegralBottomPanel";
    const string Sel = Huds + "/HudSelectOpponent";
    const string Shop = Huds + "/HudIntegralShop";
    const string Rank = Huds + "/HudPaiHangBang";
    /// <summary>
    /// A fixed server time for the leaderboard test; its second session runs one day later so the
    /// daily like resets.
    /// </summary>
    const string Day1 = "2030-01-02 10:00:00";

    [Fact]
    public void OpponentsAreOtherPlayersAndEachRefreshCostsMoreSilver()
    {
        // B's folder starts from a copy of A's server data, so B finds A as a registered opponent;
        // B's own writes land only in B's copy.
        string dirA = Registered(), dirB = Device(dirA);
        using (var b = Town(dirB))
        {
            Register(b);
            Open(b);
            b.Do("click " + M + "/ContentRoot/FightBtn", "wait 2");
            string sel = b.Do("show " + Sel);
            Assert.Equal(3, Regex.Matches(sel, "ChallengeBtn \"挑战\"").Count);
            Assert.Contains("NameLbl \"" + NameOf(dirA) + "\"", sel);
            // A ranks first, being the only player registered before B.
            Assert.Contains("ScoreLbl \"第1名\"", sel);
            Assert.Contains("RefreshCost \"1000\"", sel);

            // Refresh costs rise by 1000 each time: 1000, then 2000, so two refreshes take 3000
            // and the label then shows 3000.
            int silver = Silver(b);
            b.Do("click " + Sel + "/RefreshBtn", "wait 0.3");
            Assert.Contains("刷新成功", Label(b.Do("show " + Huds + "/HudTips"), "m_tipslabel"));
            Assert.Equal(silver - 1000, Silver(b));
            Assert.Equal("2000", Label(b.Do("show " + Sel), "RefreshCost"));
            b.Do("click " + Sel + "/RefreshBtn", "wait 1");
            Assert.Equal(silver - 3000, Silver(b));
            Assert.Equal("3000", Label(b.Do("show " + Sel), "RefreshCost"));

            // Not enough silver for the third: the silver shop opens instead.
            Assert.True(silver - 3000 < 3000);
            b.Do("click " + Sel + "/RefreshBtn", "wait 1");
            Assert.Contains("HudBuyGoldOrSilver", b.Do("show " + Huds));
            // A refused refresh spends nothing.
            Assert.Equal(silver - 3000, Silver(b));
        }
    }

    [Fact]
    public void AFightSendsItsResultAndBothPlayersPointsTiersAndBattleLogsFollow()
    {
        // A's heroes are at star 5 and B's at star 1, which makes B's loss certain.
        string dirA = Registered(5), dirB = Device(dirA);
        using (var b = Town(dirB))
        {
            Register(b);
            Open(b);
            // B's one-star heroes can't beat the copy of A's five-star ones: a loss at 0 points stays 0, with 5 medals and
            // the loser's silver.
            string settle = Fight(b);
            Assert.Contains("Lose \"失败\"", settle);
            Assert.Contains("JiFenXunZhangNum \"+5\"", settle);
            Assert.Contains("CoinNum \"+50\"", settle);
            Assert.Contains("m_itemname \"积分徽章\"", settle);
            // Label returns the quoted value, markup included: a point label of "[ef1e02]0[-]"
            // gives that whole string.
            Assert.Equal("[ef1e02]0[-]", Label(b.Do("show " + M + "/IntegralRightPanel"), "m_point"));
            string log = Log(b);
            Assert.Contains("m_state \"攻击\"", log);
            Assert.Contains("Lose \"败\"", log);
            Assert.Contains("m_name \"" + NameOf(dirA) + "\"", log);
        }
        // B's fight was written to B's copy of the server; copying it over A's folder lets A's
        // next session see it. Index 0 is A, the first registered user.
        CopyServer(dirB, dirA);
        Assert.Equal(15, (int)User(dirA, 0)["Point"]);
        using (var a = Town(dirA))
        {
            // A won the defence (+15): the tier changed since A's last visit, shown until tapped after 2 s.
            a.Do("click " + T + "/MainMiddlePanel/IntegralMatch", "wait 1");
            Assert.Contains("DuanWeiUpFlag \"段位提升\"", a.Do("show " + Huds + "/HudDuanWeiChange"));
            // A click within 2 s of the tier-change hud opening leaves it up; only one after the
            // wait closes it.
            a.Do("click " + Huds + "/HudDuanWeiChange", "wait 0.2");
            Assert.Contains("HudDuanWeiChange", a.Do("show " + Huds));
            a.Do("wait 2", "click " + Huds + "/HudDuanWeiChange", "wait 1");
            Assert.DoesNotContain("HudDuanWeiChange", a.Do("show " + Huds));
            string right = a.Do("show " + M + "/IntegralRightPanel");
            Assert.Equal("[ef1e02]15[-]", Label(right, "m_point"));
            Assert.Equal("江湖新秀", Label(right, "m_duabweiname"));
            string log = Log(a);
            Assert.Contains("m_state \"防守\"", log);
            Assert.Contains("Win \"胜\"", log);
            Assert.Contains("m_point \"+15\"", log);
            // A challenges B and wins: 10 medals, the winner's silver and more points.
            string won = Fight(a);
            // Either the plain win label or its Hurt variant is accepted.
            Assert.Matches("Win(Hurt)? \"", won);
            Assert.Contains("JiFenXunZhangNum \"+10\"", won);
            Assert.Contains("CoinNum \"+100\"", won);
            Assert.NotEqual("[ef1e02]15[-]", Label(a.Do("show " + M + "/IntegralRightPanel"), "m_point"));
        }
    }

    [Fact]
    public void FiveChallengesADayThenTheBuyOfferAndABoughtOneCounts()
    {
        using (var play = Town(Registered()))
        {
            Open(play);
            // i counts down from 4 to 0, and after each fight the counter reads i/5: 4/5 after the
            // first, 0/5 after the fifth.
            for (int i = 4; i >= 0; i--)
            {
                Fight(play);
                Assert.Equal(i + "/5", Label(play.Do("show " + Bottom), "ChallengeCountLbl"));
            }
            // None left: the fight button offers more instead of opponents.
            play.Do("click " + M + "/ContentRoot/FightBtn", "wait 1");
            string shown = play.Do("show " + Huds);
            Assert.Contains("HudBuyTips", shown);
            Assert.DoesNotContain("HudSelectOpponent", shown);
            // A bought challenge goes on to the opponents at once.
            play.Do("click " + Huds + "/HudBuyTips/Panel/LeftBtn", "wait 2");
            Assert.Contains("HudSelectOpponent", play.Do("show " + Huds));
            // With no index User returns the last user, here the only one; Challenges records the
            // one bought.
            Assert.Equal(1, (int)User(play.DataDir)["Challenges"]);
            play.Do("click " + Sel + "/BackBtn", "wait 2");
            Assert.Equal("1/5", Label(play.Do("show " + Bottom), "ChallengeCountLbl"));
        }
    }

    [Fact]
    public void RankAndTierAwardsComeOnceAWeek()
    {
        // No server folder is shared, so this player is the only one on a fresh server.
        string dir = Device();
        using (var play = Town(dir))
        {
            // The match opens after the registration: the first tier's award (211: 10 gold). The rank award (221: 200 gold)
            // comes with it when the save that the registration uploads (the lineup) reached the server first, else at the
            // next opening; once either way.
            int gold = Info(play)["Gold"].Value<int>();
            Register(play);
            Assert.Contains("AwardLevelLabel \"初入江湖\"", play.Do("show " + M + "/DuanWeiTipPanel"));
            // The gain is 10 if only the tier award came, 210 if the rank award came with it.
            Assert.Contains(Info(play)["Gold"].Value<int>() - gold, new[] { 10, 210 });
            play.Do("click " + M + "/DuanWeiTipPanel/OkBtn", "wait 1", "click " + Huds + "/HudMain/NestCommonPanel/CloseBtn", "wait 1");
            // The second opening shows the tip panel only when the rank award was still due;
            // either way the total gain ends at exactly 210.
            if (Open(play).Contains("DuanWeiTipPanel")) play.Do("click " + M + "/DuanWeiTipPanel/OkBtn", "wait 1");
            Assert.Equal(gold + 210, Info(play)["Gold"].Value<int>());
            play.Do("click " + M + "/IntegralRightPanel/AwardBtn", "wait 1");
            // Rows of the rank award list are counted by their "Items" lines: 20; the tier tab
            // lists 6 awards.
            Assert.Equal(20, Regex.Matches(play.Do("show " + Huds + "/HudIntegralAward/PaiMingPanel"), "Items\n").Count);
            play.Do("click " + Huds + "/HudIntegralAward/DuanWeiTab", "wait 1");
            Assert.Equal(6, Regex.Matches(play.Do("show " + Huds + "/HudIntegralAward/DuanWeiPanel"), "m_AwardName").Count);
        }
        // A second session on the same folder: no tip panel and unchanged gold, so neither award
        // is paid twice.
        using (var play = Town(dir))
        {
            int gold = Info(play)["Gold"].Value<int>();
            Assert.DoesNotContain("DuanWeiTipPanel", Open(play));
            Assert.Equal(gold, Info(play)["Gold"].Value<int>());
        }
    }

    [Fact]
    public void MedalsBuyOnceADayItemsAndARefreshPutsThemBack()
    {
        using (var play = Town(Registered()))
        {
            Open(play);
            // Against a copy of the player's own team either side may win: 5 or 10 medals.
            int medals = int.Parse(Label(Fight(play), "JiFenXunZhangNum"));
            play.Do("click " + Bottom + "/ShopBtn", "wait 2");
            Assert.Equal(medals.ToString(), Label(play.Do("show " + Shop), "points"));
            int iron = Bag(play, 401);
            // 精铁 x10 for 5 medals.
            play.Do("click " + Shop + "/NewShopPanel/ShopItem(Clone)#4", "wait 2");
            string shop = play.Do("show " + Shop);
            Assert.Equal((medals - 5).ToString(), Label(shop, "points"));
            Assert.Contains("SellOut", shop);
            Assert.Equal(iron + 10, Bag(play, 401));
            // The server keeps the medal count under "Metal".
            Assert.Equal(medals - 5, (int)User(play.DataDir)["Metal"]);
            // 杨过碎片 costs 10: refused.
            play.Do("click " + Shop + "/NewShopPanel/ShopItem(Clone)#0", "wait 0.3");
            Assert.Equal("积分徽章数量不足", Label(play.Do("show " + Huds + "/HudTips"), "m_tipslabel"));
            // A free refresh (3 a day) puts the sold item back.
            play.Do("click " + Shop + "/RefreshBar/LeftBtn", "wait 2");
            shop = play.Do("show " + Shop);
            Assert.DoesNotContain("SellOut", shop);
            Assert.Equal("2", Label(shop, "RemindCountLbl"));
        }
    }

    [Fact]
    public void AFightLeftUnfinishedIsSentAsALossAtTheNextLoginOnlyOnce()
    {
        string dir = Registered();
        using (var play = Town(dir))
        {
            Open(play);
            // The session is disposed in the middle of the fight, so it is never settled; the tag
            // stays FALSE.
            play.Do("click " + M + "/ContentRoot/FightBtn", "wait 2", "click " + Sel + "/Grid/SelectOpponentItem/ChallengeBtn", "wait 3");
            Assert.StartsWith("scene Test", play.Do("show"));
            Assert.Equal("FALSE", Pref(play, "JFS_Over"));
        }
        // Nothing reached the server's history while the fight was left open.
        Assert.Empty(User(dir)["History"]);
        // The next login sends the open fight as a loss: the tag turns TRUE and History gets one
        // entry with Result -1.
        using (var play = Town(dir))
        {
            Assert.Equal("TRUE", Pref(play, "JFS_Over"));
        }
        var history = (JArray)User(dir)["History"];
        Assert.Single(history);
        Assert.Equal(-1, (int)history[0]["Result"]);
        // A third session that does nothing; History still holds one entry, so the loss is not
        // sent again.
        using (var play = Town(dir))
        {
        }
        Assert.Single(User(dir)["History"]);
    }

    [Fact]
    public void ABlacklistedPlayerIsKeptOutOfTheIntegralMatchOnly()
    {
        string dir = Registered();
        // server.json is edited before the session starts; Users[0] is this player, the only one
        // registered.
        string path = Path.Combine(dir, "server", "server.json");
        var data = JObject.Parse(File.ReadAllText(path));
        data["Users"][0]["BlackList"] = 4; // the operator's blacklist bit for the integral match
        File.WriteAllText(path, data.ToString());
        using (var play = Town(dir))
        {
            play.Do("click " + T + "/MainMiddlePanel/IntegralMatch", "wait 0.3");
            Assert.Equal("您在黑名单(武林大会)中,请联系客服", Label(play.Do("show " + Huds + "/HudTips"), "m_tipslabel"));
            Assert.DoesNotContain("HudIntegralMatch", play.Do("show " + Huds));
            // The same blacklisted player still reaches the leaderboard.
            play.Do("click " + T + "/MainMiddlePanel/PaiHangBang", "wait 3");
            Assert.Contains("HudPaiHangBang", play.Do("show " + Huds));
        }
    }

    [Fact]
    public void TheLeaderboardListsPlayersByPowerAndTakesOneLikeADay()
    {
        string dirA = Registered(), dirB = Device(dirA);
        using (var b = Town(dirB, Day1))
        {
            Register(b);
            int gold = Info(b)["Gold"].Value<int>();
            b.Do("click " + T + "/MainMiddlePanel/PaiHangBang", "wait 3");
            string list = b.Do("show " + Rank + "/Rank");
            Assert.Contains("name \"" + NameOf(dirA) + "\"", list);
            // B ranks second, below A.
            Assert.Contains("MyRank \"[623323]我的排名：第[-][ef1e02]2[-][623323]名[-]\"", list);
            // Second place: the awards of tiers 2-3 and below (200 + 100 + 50 gold), once.
            Assert.Equal("名动江湖", Label(b.Do("show " + Rank + "/ChengHao"), "ChengHao"));
            // 200 + 100 + 50 = 350 gold for second place.
            Assert.Equal(gold + 350, Info(b)["Gold"].Value<int>());
            b.Do("click " + Rank + "/DetailBtn", "wait 1");
            Assert.Equal(5, Regex.Matches(b.Do("show " + Rank + "/DetailRoot"), "ChengHao").Count);
            b.Do("click " + Rank + "/DetailRoot/PaiHangDetailPanel/CloseBtn", "wait 1");

            int silver = Silver(b);
            // Row 0 is A; a like gives 2000 silver and raises its popularity to 1.
            b.Do("click " + Rank + "/Rank/ScrollView/Grid/0/BtnRoot/LikeBtn", "wait 2");
            string row = b.Do("show " + Rank + "/Rank/ScrollView/Grid/0");
            Assert.Contains("Popularity \"1\"", row);
            Assert.Contains("Zan \"已赞\"", row);
            Assert.Equal(silver + 2000, Silver(b));
            // One like a day: the second is refused.
            b.Do("click " + Rank + "/Rank/ScrollView/Grid/1/BtnRoot/LikeBtn", "wait 0.3");
            Assert.Equal("今天次数已用完", Label(b.Do("show " + Huds + "/HudTips"), "m_tipslabel"));
        }
        // Praise is counted on the liked player: A, index 0, has 1 and B, index 1, has none.
        Assert.Equal(1, (int)User(dirB, 0)["Praise"]);
        Assert.Equal(0, (int)User(dirB, 1)["Praise"]);
        // One day after Day1: the like button is offered again and no award gold comes twice.
        using (var b = Town(dirB, "2030-01-03 10:00:00"))
        {
            int gold = Info(b)["Gold"].Value<int>();
            b.Do("click " + T + "/MainMiddlePanel/PaiHangBang", "wait 3");
            Assert.Contains("LikeBtn \"赞\"", b.Do("show " + Rank + "/Rank/ScrollView/Grid/0"));
            Assert.Equal(gold, Info(b)["Gold"].Value<int>());
        }
    }

    // ---- helpers ----

    /// <summary>A new device (sharing the server data of another device's folder when given) that passed adventure levels
    /// 1-9 with heroes 102, 138 and 103 in its lineup, as the profile keeps them.</summary>
    static string Device(string serverOf = null, int star = 1)
    {
        // A unique folder under the temp path, so tests never share a device or server.
        string dir = Path.Combine(Path.GetTempPath(), "wuxia-tests", Guid.NewGuid().ToString("N"));
        if (serverOf != null)
        {
            CopyServer(serverOf, dir);
        }
        // The first start writes prefs.json with the login reply; disposing the session before
        // reading it leaves the file for the edit below.
        using (var play = OnDevice(dir, () => new Play(dir)))
        {
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 2");
        }
        string path = Path.Combine(dir, "prefs.json");
        var prefs = JObject.Parse(File.ReadAllText(path));
        // Element 1 of REQ_LOGIN_WEB holds the login reply as a JSON string, so it is parsed on
        // its own and written back as a string at the end.
        var login = JObject.Parse(prefs["REQ_LOGIN_WEB"][1].ToString());
        var info = (JObject)login["UserInfo"];
        var stage = new JObject();
        for (int i = 1; i <= 9; i++)
        {
            // Each of stages 1-9 is marked passed once with no star conditions.
            stage[i.ToString()] = JObject.Parse("{\"PassCount\":1,\"StarConditionType\":[]}");
        }
        info["Stage"] = stage;
        // The star is joined into the JSON as a number; all three heroes get the same star.
        info["Cards"] = JObject.Parse("{\"102\":" + star + ",\"138\":" + star + ",\"103\":" + star + "}");
        info["CurCard1"] = 102;
        info["CurCard2"] = 138;
        info["CurCard3"] = 103;
        info["BattleCards"] = JArray.Parse("[102,138,103]");
        prefs["REQ_LOGIN_WEB"][1] = login.ToString();
        File.WriteAllText(path, prefs.ToString());
        return dir;
    }

    /// <summary>A device whose player registered and opened the integral match once (so it has a ranked team).</summary>
    static string Registered(int star = 1)
    {
        // Registering and opening once gives the player a team on the server for others to meet.
        string dir = Device(null, star);
        using (var play = Town(dir))
        {
            Register(play);
            Open(play);
        }
        return dir;
    }

    /// <summary>Each device folder has its own device id (GAME_DEVICE_ID), as two phones would.</summary>
    static Play OnDevice(string dir, Func<Play> start)
    {
        // The id is built from the folder name, so it stays the same across sessions of one folder
        // and differs between folders.
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "dev-" + Path.GetFileName(dir));
        return start();
    }

    static Play Town(string dir, string time = null)
    {
        // The time is set before Play is built and cleared in finally, even when the start throws,
        // so later sessions run on the default time.
        Environment.SetEnvironmentVariable("GAME_SERVER_TIME", time);
        try
        {
            var play = OnDevice(dir, () => new Play(dir));
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6");
            return play;
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_TIME", null); }
    }

    /// <summary>The integral match asks for a name first: the offered one is taken.</summary>
    static void Register(Play play)
    {
        // The offered name is accepted, then the registration notice is closed.
        play.Do("click " + T + "/MainMiddlePanel/IntegralMatch", "wait 2", "click " + Huds + "/HudCreateName/OkBtn", "wait 3",
            "click " + Huds + "/HudRegistComplete/OkBtn", "wait 1");
    }

    static string Open(Play play)
    {
        // Returns the match hud text so callers can check which panels opened with it.
        play.Do("click " + T + "/MainMiddlePanel/IntegralMatch", "wait 3");
        return play.Do("show " + M);
    }

    /// <summary>Challenges the first opponent and lets the fight run until the integral match shows again; returns the
    /// result hud as it showed.</summary>
    static string Fight(Play play)
    {
        // After the challenge the huds are polled once a second for up to 60 polls.
        play.Do("click " + M + "/ContentRoot/FightBtn", "wait 2", "click " + Sel + "/Grid/SelectOpponentItem/ChallengeBtn");
        string settle = "", shown = "";
        bool fought = false;
        for (int i = 0; i < 60; i++)
        {
            shown = play.Do("wait 1", "show " + Huds);
            // fought latches once any Hud3vs3 hud appears, so the match hud seen before the fight
            // starts cannot end the loop.
            fought |= shown.Contains("Hud3vs3");
            if (shown.Contains("Hud3vs3BattleSettle"))
            {
                // The last settle hud seen is kept, since it closes before the match hud returns.
                settle = shown;
            }
            if (fought && shown.Contains("HudIntegralMatch"))
            {
                // The fight's rewards pop up once back (the match opens when its data is in); closing them.
                settle += play.Do("wait 2", "show " + Huds + "/HudFightRewardPop", "click " + Huds + "/HudFightRewardPop/MultiplyAwardsPanel/OkBtn", "wait 1");
                return settle;
            }
        }
        // After 60 polls without a return the test fails with the scene and the session's errors.
        throw new Exception("the fight did not end: " + play.Do("show") + play.Errors);
    }

    static string Log(Play play)
    {
        // Opens the battle log, keeps its text and closes it, leaving the match hud as it was.
        play.Do("click " + Bottom + "/ZhanBaoBtn", "wait 2");
        string log = play.Do("show " + Huds + "/HudIntegralZhanBao");
        play.Do("click " + Huds + "/HudIntegralZhanBao/CloseBtn", "wait 1");
        return log;
    }

    static string Label(string shown, string name)
    {
        // \b keeps a name from matching inside a longer one; for a shown line ChallengeCountLbl
        // "4/5" and name ChallengeCountLbl, group 1 is 4/5.
        return Regex.Match(shown, "\\b" + name + " \"([^\"]*)\"").Groups[1].Value;
    }

    /// <summary>A tag the game keeps in the profile (PlayerPrefsUtil: UserInfo.NetWorkPlayerTags).</summary>
    static string Pref(Play play, string key)
    {
        // The tag is read from the profile's NetWorkPlayerTags object as a string.
        return (string)Info(play)["NetWorkPlayerTags"][key];
    }

    static JObject Info(Play play)
    {
        // The same double parse as in Device: the login reply string inside REQ_LOGIN_WEB, then
        // its UserInfo.
        return (JObject)JObject.Parse(JObject.Parse(play.Prefs)["REQ_LOGIN_WEB"][1].ToString())["UserInfo"];
    }

    static int Silver(Play play) { return Info(play)["Silver"].Value<int>(); }

    static int Bag(Play play, int item)
    {
        JToken n = Info(play)["Bag"][item.ToString()];
        // An item absent from the bag counts as 0.
        return n == null ? 0 : n.Value<int>();
    }

    static void CopyServer(string from, string to)
    {
        Directory.CreateDirectory(Path.Combine(to, "server"));
        // The target file is overwritten, so a later copy replaces what the earlier one left.
        File.Copy(Path.Combine(from, "server", "server.json"), Path.Combine(to, "server", "server.json"), true);
    }

    static JObject User(string dir, int index = -1)
    {
        var users = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(dir, "server", "server.json")))["Users"];
        // A negative index gives the last user, the one who registered most recently on that
        // server data.
        return (JObject)(index < 0 ? users.Last : users[index]);
    }

    static string NameOf(string dir) { return (string)User(dir)["Name"]; }
}
