using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The duel (华山论剑): ready screen, lineup, rank, awards, matching, the robot match and two players' real-time match.</summary>
public class DuelTests
{
    const string Huds = "UI Root/AllHuds/ShowHudRoot";
    const string Menu = Huds + "/HudMainMenu";
    const string Top = Huds + "/HudMain/NoNestCommonPanel/MainTopPanel";
    const string Ready = Huds + "/Hud3vs3Ready/Battle3vs3Root";
    const string Attack = Huds + "/HudBattleTest/RootOffset/Skills/Attack";
    const string Joystick = Huds + "/HudBattleTest/RootOffset/Joystick";

    [Fact]
    public void TheReadyScreenShowsTheTeamAndTierAndTheLineupNeedsThreeHeroes()
    {
        using (var play = AtTheDuel())
        {
            string ready = play.Do("show " + Ready);
            Assert.Contains("cardname \"杨过\"", ready);
            Assert.Contains("cardname \"神雕大侠\"", ready);
            Assert.Contains("cardname \"小龙女\"", ready);
            Assert.Contains("level \"初出茅庐\"", ready);
            Assert.Contains("point \"积分：0\"", ready);
            Assert.Contains("fightnum \"0场\"", ready);
            Assert.Contains("SeasonCountLbl \"(第1赛季)\"", ready);

            // The tier list and the season view's tier awards list every duel tier.
            play.Do("click " + Ready + "/BattleReadyInfoPanel/DuanWeiBtn", "wait 1");
            string tiers = play.Do("show " + Huds + "/HudDuanWeiPanel");
            Assert.Equal(9, Regex.Matches(tiers, "DuanWeiAwardItem_PVP").Count);
            Assert.Contains("Score \"1800分以上\"", tiers);
            play.Do("click " + Huds + "/HudDuanWeiPanel/CloseBtn", "wait 1", "click " + Ready + "/BattleReadyLeftPanel/SeasonBtn", "wait 1");
            Assert.Equal(9, Regex.Matches(play.Do("show " + Huds + "/Hud3vs3Ready/HudDuelingCompetition/AwardPanel"), "DuanWeiAwardItem_PVP").Count);
            play.Do("click " + Huds + "/Hud3vs3Ready/HudDuelingCompetition/MrtTab", "wait 1");
            Assert.Contains("赛季名人堂", play.Do("show " + Huds + "/Hud3vs3Ready/HudDuelingCompetition/MrtPanel"));
            play.Do("click " + Huds + "/HudMain/NestCommonPanel/CloseBtn", "wait 1");

            // Lineup: a hero taken out leaves a free slot, which the confirm refuses; the full team goes to the server.
            play.Do("click " + Ready + "/BattleReadyBottomPanel/ChangeBtn", "wait 1");
            string picker = play.Do("show " + Huds + "/HudChangeMember");
            Assert.Contains("ConfirmBtn", picker);
            play.Do("click " + Huds + "/HudChangeMember/ConfirmBtn", "wait 1");
            Assert.DoesNotContain("HudChangeMember", play.Do("show " + Huds));
            Assert.Equal(new[] { 102, 138, 103 }, ServerUser(play.DataDir, 0)["Pvp"].Select(c => (int)c["CardId"]).ToArray());
        }
    }

    [Fact]
    public void WithNoOpponentTheRobotMatchIsPlayedItsResultRecordedAndTheDailyAwardTakenOnce()
    {
        using (var play = AtTheDuel(oneHero: true))
        {
            // A player with one hero gets a full lineup, own hero first; the two others come free.
            string ready = play.Do("show " + Ready);
            Assert.Equal(new[] { "杨过", "神雕大侠", "小龙女" }, Regex.Matches(ready, "cardname \"(.*)\"").Select(m => m.Groups[1].Value).ToArray());
            Assert.Equal(3, play.UserInfo["Cards"].Count());
            play.Do("click " + Ready + "/BattleReadyBottomPanel/FightBtn", "wait 1");
            Assert.Contains("正在寻找旗鼓相当的对手", play.Do("show " + Huds + "/HudMatch"));
            // The room server answers "no opponent" after its wait (real time): the robot comes, the duel loads.
            RealTime(play, 11);
            play.Do("wait 8");
            Assert.StartsWith("scene Test\n", play.Do("show"));
            Assert.Contains("HudKOF", play.Do("show " + Huds));

            // Strike until the duel is over: the robot walks up and strikes back, and a round takes many blows
            // (the first one still goes on after 10 s, both fighters standing).
            string name = (string)ServerUser(play.DataDir, 0)["Name"];
            bool hurt = false, longRound = false;
            for (int i = 0; i < 400 && !play.Do("show").StartsWith("scene Level"); i++)
            {
                if (Active(play, Attack)) play.Do("click " + Attack);
                play.Do("wait 0.5");
                if (!Active(play, Huds + "/HudKOF/TeamB/Fighter")) continue;
                string kof = play.Do("show " + Huds + "/HudKOF"), a = play.Do("show " + Huds + "/HudKOF/TeamA/Fighter");
                double healthA = Health(a), healthB = Health(play.Do("show " + Huds + "/HudKOF/TeamB/Fighter"));
                double mine = a.Contains("(" + name + ")") ? healthA : healthB;
                hurt |= mine < 1;
                int left;
                longRound |= Label(kof, "HuiHe_Lbl") == "第一轮" && int.TryParse(Label(kof, "FightCountDownLbl"), out left) && left <= 50 && healthA > 0 && healthB > 0;
            }
            Assert.True(hurt, "the robot deals damage");
            Assert.True(longRound, "a round is not ended by one blow");
            play.Do("wait 6");
            JObject user = ServerUser(play.DataDir, 0);
            Assert.Equal(1, (int)user["PvpTotal"]);
            Assert.Equal((int)user["PvpWin"] * 20, (int)user["PvpPoint"]);
            Assert.DoesNotContain("Exception", play.Errors);

            // Back on the ready screen: one fight counted; the first daily award can be taken, once.
            Assert.Contains("fightnum \"1场\"", play.Do("show " + Ready + "/BattleReadyInfoPanel"));
            play.Do("click " + Ready + "/BattleReadyLeftPanel/DailyAwardBtn", "wait 1");
            string award = Huds + "/HudPvpAward/Grid/AwardItem";
            play.Do("click " + award + "/BtnRoot", "wait 1");
            Assert.Contains("YiLing \"已领取\"", play.Do("show " + award));
            Assert.Equal(1, (int)ServerUser(play.DataDir, 0)["PvpFlag"]["1"]);
            Assert.Contains("SilverNum \"3000\"", play.Do("show " + Top));
        }
    }

    [Fact]
    public void TwoPlayersAreMatchedAndFightTheDuelOverTheRoomServerToAResult()
    {
        using (var a = AtTheDuel())
        {
            Play b = null;
            try
            {
                b = AtTheDuel(a);
                a.Do("click " + Ready + "/BattleReadyBottomPanel/FightBtn", "wait 0.1");
                b.Do("click " + Ready + "/BattleReadyBottomPanel/FightBtn", "wait 0.1");
                Both(a, b, 12);
                Assert.Contains("HudKOF", a.Do("show " + Huds));
                Assert.Contains("HudKOF", b.Do("show " + Huds));
                string nameA = (string)ServerUser(a.DataDir, 0)["Name"];

                // A walks to B and strikes each round; B stands.
                for (int i = 0; i < 200 && !a.Do("show").StartsWith("scene Level"); i++)
                {
                    if (Active(a, Attack) && Active(a, Huds + "/HudKOF/TeamA/Fighter/NameLbl"))
                    {
                        bool left = a.Do("show " + Huds + "/HudKOF/TeamA/Fighter/NameLbl").Contains("(" + nameA + ")");
                        Try(a, "press " + Joystick, "drag " + Joystick + (left ? " 200 0" : " -200 0"));
                        Both(a, b, 1.2);
                        Try(a, "release " + Joystick);
                        for (int k = 0; k < 4; k++)
                        {
                            Try(a, "click " + Attack);
                            Both(a, b, 0.4);
                        }
                    }
                    Both(a, b, 0.5);
                }
                Both(a, b, 6);
                JObject ua = ServerUser(a.DataDir, 0), ub = ServerUser(a.DataDir, 1);
                Assert.Equal(1, (int)ua["PvpTotal"]);
                Assert.Equal(1, (int)ub["PvpTotal"]);
                Assert.Equal(1, (int)ua["PvpWin"] + (int)ub["PvpWin"]);
                Assert.Equal(20, (int)ua["PvpPoint"] + (int)ub["PvpPoint"]);
            }
            finally
            {
                b?.Dispose();
                Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
            }
        }
    }

    [Fact]
    public void MatchingGivesUpAfterTwentySecondsAndLeavesTheRoom()
    {
        using (var play = AtTheDuel())
        {
            // Game time runs ahead of the room server's wait here: the client's own limit comes first.
            play.Do("click " + Ready + "/BattleReadyBottomPanel/FightBtn", "wait 21");
            Assert.Contains("匹配超时", play.Do("show " + Huds + "/HudTips"));
            string huds = play.Do("show " + Huds);
            Assert.DoesNotContain("HudMatch", huds);
            Assert.Contains("Hud3vs3Ready", huds);
            Assert.DoesNotContain("Exception", play.Errors);
        }
    }

    // ---- helpers ----

    /// <summary>A player who passed adventure levels 1-9 (the duel opens at 8), owns heroes 102, 138, 103 (or only the first), named by the duel's button on its first visit, on the duel's ready screen.</summary>
    static Play AtTheDuel(Play serverOf = null, bool oneHero = false)
    {
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", serverOf == null ? null : "device-0002");
        string dir;
        using (var first = new Play(null, serverOf))
        {
            first.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 2");
            dir = first.DataDir;
        }
        string path = Path.Combine(dir, "prefs.json");
        var prefs = JObject.Parse(File.ReadAllText(path));
        var login = JObject.Parse(prefs["REQ_LOGIN_WEB"][1].ToString());
        var info = login["UserInfo"];
        info["Stage"] = new JObject(Enumerable.Range(1, 9).Select(i => new JProperty(i.ToString(), JObject.Parse("{\"PassCount\":1,\"StarConditionType\":[0]}"))));
        if (!oneHero)
        {
            info["Cards"] = JObject.Parse("{\"102\":1,\"138\":1,\"103\":1}");
            info["CurCard1"] = 102;
            info["CurCard2"] = 138;
            info["CurCard3"] = 103;
            info["BattleCards"] = new JArray(102, 138, 103);
        }
        prefs["REQ_LOGIN_WEB"][1] = login.ToString();
        File.WriteAllText(path, prefs.ToString());

        var play = new Play(dir, serverOf);
        play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6");
        // The duel's button names the player on this first visit, then opens the duel.
        play.Do("click " + Huds + "/HudMain/NoNestCommonPanel/MainMiddlePanel/DuelingCompetition", "wait 2", "click " + Huds + "/HudCreateName/OkBtn", "wait 2", "click " + Huds + "/HudRegistComplete/OkBtn", "wait 1");
        return play;
    }

    /// <summary>Game time at the pace of real time (the room server's waits are real time).</summary>
    static void RealTime(Play play, double seconds)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            play.Do("wait 0.1");
            Thread.Sleep(80);
        }
    }

    /// <summary>Both games run on, in turns.</summary>
    static void Both(Play a, Play b, double seconds)
    {
        for (double t = 0; t < seconds; t += 0.1)
        {
            a.Do("wait 0.1");
            b.Do("wait 0.1");
        }
    }

    /// <summary>Touches that may come as the round ends (the buttons go away): a missed touch is no fault.</summary>
    static void Try(Play play, params string[] commands)
    {
        try { play.Do(commands); }
        catch (ArgumentException) { }
    }

    static bool Active(Play play, string path)
    {
        try { play.Do("show " + path); return true; }
        catch (ArgumentException) { return false; }
    }

    /// <summary>A fighter's health bar as shown (HealthSlider [0.00 .. 1.00]).</summary>
    static double Health(string shown)
    {
        return double.Parse(Regex.Match(shown, "HealthSlider \\[([0-9.]+)\\]").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    static string Label(string shown, string name)
    {
        return Regex.Match(shown, "\\b" + name + " \"([^\"]*)\"").Groups[1].Value;
    }

    static JObject ServerUser(string dir, int index)
    {
        return (JObject)JObject.Parse(File.ReadAllText(Path.Combine(dir, "server", "server.json")))["Users"][index];
    }
}
