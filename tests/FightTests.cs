using System;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The fight of the adventure (issue 9): the first fight with its guide, PvE levels of other modes won and lost.</summary>
public class FightTests
{
    const string Huds = "UI Root/AllHuds/ShowHudRoot";
    const string Menu = Huds + "/HudMainMenu";
    const string Tips = Huds + "/HudTips/ParentRoot/m_tipslabel";
    const string Skills = Huds + "/HudBattleTest/RootOffset/Skills";
    const string Joystick = Huds + "/HudBattleTest/RootOffset/Joystick";
    const string Result = Huds + "/HudLevelResult";

    /// <summary>Holds the joystick pushed right for the given game time.</summary>
    static void WalkRight(Play play, double seconds)
    {
        play.Do("press " + Joystick, "drag " + Joystick + " 200 0", "wait " + seconds, "release " + Joystick, "wait 0.3");
    }

    /// <summary>Presses the attack button until the given text shows (at most 60 strikes); true when it did.</summary>
    static bool AttackUntil(Play play, string path, string text)
    {
        for (int i = 0; i < 60; i++)
        {
            if (Shows(play, path, text)) return true;
            play.Do("click " + Skills + "/Attack", "wait 0.5");
        }
        return Shows(play, path, text);
    }

    static bool Shows(Play play, string path, string text)
    {
        try { return play.Do("show " + path).Contains(text); }
        catch (ArgumentException) { return false; }
    }

    static JObject Info(Play play)
    {
        return (JObject)JObject.Parse(JObject.Parse(play.Prefs)["REQ_LOGIN_WEB"][1].ToString())["UserInfo"];
    }

    /// <summary>A device past the first fight (stages 1-3 passed) with both heroes in the lineup.</summary>
    static string Veteran()
    {
        string dir;
        using (var play = new Play())
        {
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 2");
            dir = play.DataDir;
        }
        string path = Path.Combine(dir, "prefs.json");
        var prefs = JObject.Parse(File.ReadAllText(path));
        var login = JObject.Parse(prefs["REQ_LOGIN_WEB"][1].ToString());
        var info = (JObject)login["UserInfo"];
        info["Stage"] = JObject.Parse("{\"1\":{\"PassCount\":1,\"StarConditionType\":[0]},\"2\":{\"PassCount\":1,\"StarConditionType\":[0]},\"3\":{\"PassCount\":1,\"StarConditionType\":[0]}}");
        info["Cards"] = JObject.Parse("{\"102\":1,\"138\":1}");
        info["BattleCards"] = JArray.Parse("[102,138]");
        prefs["REQ_LOGIN_WEB"][1] = login.ToString();
        File.WriteAllText(path, prefs.ToString());
        return dir;
    }

    /// <summary>From the town through the chapter map and the level's preparation into its fight.</summary>
    static Play Fight(string dir, int level)
    {
        var play = new Play(dir);
        play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6",
            "click " + Huds + "/HudMain/NoNestCommonPanel/MainBottomPanel/LevelMap", "wait 1",
            "click " + Huds + "/HudLevelMap/Root/MapItemsRoot/" + level + "(Clone)", "wait 1",
            "click " + Huds + "/HudLevelReady/LevelReadyBottomPanel/GoBtn", "wait 2.5");
        Assert.StartsWith("scene Test\n", play.Do("show"));
        return play;
    }

    [Fact]
    public void NewPlayerWinsTheGuidedFirstFightAndGoesBackToTheTown()
    {
        using (var play = new Play())
        {
            play.Do("wait 3", "click " + Menu + "/StartGame/PlayButton", "wait 6");
            Assert.Contains("控制摇杆[cf9f00]向右移动[-]到指定位置", play.Do("show " + Tips));

            // the first marker: the bandits of wave 1 come, the guide points at the attack button and pauses the fight
            WalkRight(play, 1);
            Assert.Contains("点击[cf9f00]攻击[-]按钮", play.Do("show " + Tips));
            Assert.True(AttackUntil(play, Tips, "向右移动"));

            // the second marker: the first skill, then the attack finishes them
            WalkRight(play, 2.5);
            Assert.Contains("施展玉女剑法", play.Do("show " + Tips));
            play.Do("click " + Skills + "/Skill1", "wait 0.2", "click " + Skills + "/Skill1", "wait 1");
            Assert.True(AttackUntil(play, Tips, "向右移动"));

            // the last marker: the chief; the guide's last button step, then the attack wins
            WalkRight(play, 2.5);
            Assert.Contains("施展绝招", play.Do("show " + Tips));
            play.Do("click " + Skills + "/Skill2", "wait 0.2");
            Assert.True(AttackUntil(play, Result, "胜利"));

            Assert.True(Info(play)["Stage"]["1"] != null);
            play.Do("wait 2.5", "click " + Result + "/LevelResultVictoryPanel/CloseBtn", "wait 8");
            string town = play.Do("show");
            Assert.StartsWith("scene Level\n", town);
            Assert.Contains("HudMain", town);
        }
    }

    [Fact]
    public void DefenceLevelIsWonWaveAfterWaveAndTheBottleAtFullHealthIsRefused()
    {
        using (var play = Fight(Veteran(), 3))
        {
            Assert.DoesNotContain("HudTips", play.Do("show " + Huds));

            // a harmless mistake: the medicine bottle at full health
            play.Do("click " + Huds + "/HudSingle/Medical_Anchor/Medical", "wait 0.1");
            Assert.Contains("血量已满,不需要使用药瓶", play.Do("show " + Tips));

            // the defence: wave 1 comes at once; wave 2 only after wave 1 is down
            string roots = play.Do("show");
            Assert.Matches(new Regex("^301000_201$", RegexOptions.Multiline), roots);
            Assert.DoesNotMatch(new Regex("^302\\d+_201$", RegexOptions.Multiline), roots);

            // the skill: cast, then refused while it cools down (the countdown goes on from the first cast)
            play.Do("click " + Skills + "/Skill1", "wait 3", "click " + Skills + "/Skill1", "wait 0.1");
            Assert.Contains("cooltime \"5\"", play.Do("show " + Skills + "/Skill1"));

            Assert.True(AttackUntil(play, "", "302000_201"));
            Assert.True(AttackUntil(play, Result, "胜利"));
            Assert.Equal(2, (int)Info(play)["Stage"]["3"]["PassCount"]);
        }
    }

    [Fact]
    public void ChallengeLevelIsLostWhenTheHeroesFallAndTheReviveIsDeclined()
    {
        string dir = Veteran();
        using (var play = Fight(dir, 4))
        {
            // the chief strikes hard; the role falls, the partner takes over, then falls too: the revive offer
            for (int i = 0; i < 60 && !Shows(play, Huds, "HudBuyTips"); i++) play.Do("wait 1");
            Assert.Contains("HudBuyTips", play.Do("show " + Huds));

            play.Do("click " + Huds + "/HudBuyTips/Panel/CloseBtn", "wait 1");
            Assert.Contains("LevelResultFailPanel", play.Do("show " + Result));
            Assert.True(Info(play)["Stage"]["4"] == null);
        }
    }
}
