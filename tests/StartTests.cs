using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

public class StartTests
{
    const string Menu = "UI Root/AllHuds/ShowHudRoot/HudMainMenu";
    const string Top = "UI Root/AllHuds/ShowHudRoot/HudMain/NoNestCommonPanel/MainTopPanel";

    [Fact]
    public void NewPlayerSeesTheMenuAndIsSentToTheFirstFight()
    {
        using (var play = new Play())
        {
            string menu = play.Do("wait 3", "show " + Menu);
            Assert.Contains("VersionNum \"游戏版本: 0.9.3.1.1.1\"", menu);
            Assert.Contains("servername \"一区 华山(测试服)\"", menu);
            string name = JObject.Parse(play.Prefs)["UserName"][1].ToString();
            Assert.Contains("UserName \"" + name + "\"", menu);

            play.Do("click " + Menu + "/StartGame/PlayButton", "wait 3");
            Assert.StartsWith("scene Test\n", play.Do("show"));
        }
    }

    [Fact]
    public void PlayerWhoPassedStageOneReachesTheTownAndComesBackTheSame()
    {
        string dir;
        using (var play = new Play())
        {
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 2");
            dir = play.DataDir;
        }
        PassStageOne(dir);
        string town;
        using (var play = new Play(dir))
        {
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6");
            town = play.Do("show " + Top);
        }
        Assert.Contains("GoldNum \"100\"", town);
        Assert.Contains("SilverNum \"2000\"", town);
        Assert.Contains("TiLiZhiLbl \"80/80\"", town);
        Assert.Contains("PlayerLv \"1\"", town);
        Assert.Matches("PlayerName \"[^\"]+\"", town);

        using (var play = new Play(dir))
        {
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6");
            Assert.Equal(town, play.Do("show " + Top));

            // The back key closes the open nest panel first.
            play.Do("click UI Root/AllHuds/ShowHudRoot/HudMain/NoNestCommonPanel/MainMiddlePanel/Love", "wait 2");
            Assert.Contains("HudLove", play.Do("show UI Root/AllHuds/ShowHudRoot"));
            play.Do("key Escape", "wait 2");
            Assert.DoesNotContain("HudLove", play.Do("show UI Root/AllHuds/ShowHudRoot"));
        }
    }

    static JObject Profile(string dir)
    {
        var prefs = JObject.Parse(File.ReadAllText(Path.Combine(dir, "prefs.json")));
        return JObject.Parse(prefs["REQ_LOGIN_WEB"][1].ToString());
    }

    /// <summary>Records stage 1 as passed in the saved profile, as WebServerMonitor.OnPassLevel does after the fight.</summary>
    static void PassStageOne(string dir)
    {
        string path = Path.Combine(dir, "prefs.json");
        var prefs = JObject.Parse(File.ReadAllText(path));
        var login = Profile(dir);
        login["UserInfo"]["Stage"] = JObject.Parse("{\"1\":{\"PassCount\":1,\"StarConditionType\":[]}}");
        prefs["REQ_LOGIN_WEB"][1] = login.ToString();
        File.WriteAllText(path, prefs.ToString());
    }
}
