/*
 * Covers a new player's start and a returning player's town. The first test reads the generated
 * user name from prefs.json and expects the menu to show it, and the start press then leads into
 * the Test scene. The second test starts the same Device(1) folder twice and expects an identical
 * top panel, then checks that Escape closes the Love screen.
 */
using Newtonsoft.Json.Linq;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void NewPlayerSeesTheMenuAndIsSentToTheFirstFight()
    {
        using (var play = new Play())
        {
            string menu = play.Do("wait 3", "show " + Menu);
            Assert.Contains("VersionNum \"游戏版本: 0.9.3.1.1.1\"", menu);
            Assert.Contains("servername \"一区 华山(测试服)\"", menu);
            // UserName in prefs.json is an array, and its second element holds the name that the
            // menu must show.
            string name = JObject.Parse(play.Prefs)["UserName"][1].ToString();
            Assert.Contains("UserName \"" + name + "\"", menu);

            play.Do("click " + Menu + "/StartGame/PlayButton", "wait 3");
            // A new player's start press leads straight into the first fight's scene rather than
            // the town.
            Assert.StartsWith("scene Test\n", play.Do("show"));
        }
    }

    [Fact]
    public void PlayerWhoPassedStageOneReachesTheTownAndComesBackTheSame()
    {
        // Both runs share this folder, so the second run is the same device starting again.
        string dir = Play.Device(1);
        string town;
        using (var play = Play.InTown(dir))
        {
            town = play.Do("show " + Top);
        }
        Assert.Contains("GoldNum \"100\"", town);
        Assert.Contains("SilverNum \"2000\"", town);
        Assert.Contains("TiLiZhiLbl \"80/80\"", town);
        Assert.Contains("PlayerLv \"1\"", town);
        Assert.Matches("PlayerName \"[^\"]+\"", town);

        using (var play = Play.InTown(dir))
        {
            // The whole top panel text, including name, level, gold, silver and stamina, must
            // survive a restart unchanged.
            Assert.Equal(town, play.Do("show " + Top));

            // The back key closes the open nest panel first.
            play.Do("click UI Root/AllHuds/ShowHudRoot/HudMain/NoNestCommonPanel/MainMiddlePanel/Love", "wait 2");
            Assert.Contains("HudLove", play.Do("show UI Root/AllHuds/ShowHudRoot"));
            // Escape closes the open Love screen and leaves the town in place.
            play.Do("key Escape", "wait 2");
            Assert.DoesNotContain("HudLove", play.Do("show UI Root/AllHuds/ShowHudRoot"));
        }
    }
}
