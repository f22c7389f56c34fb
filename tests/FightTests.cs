using System.Text.RegularExpressions;
using Xunit;
using static Play;

/// <summary>The fight of the adventure: the first fight with its guide, PvE levels of other modes won and lost.</summary>
public class FightTests
{
    /// <summary>Holds the joystick pushed right for the given game time.</summary>
    static void WalkRight(Play play, double seconds)
    {
        play.Do("press " + Joystick, "drag " + Joystick + " 200 0", "wait " + seconds, "release " + Joystick, "wait 0.3");
    }

    /// <summary>A device past the first fight (stages 1-3 passed) with both heroes in the lineup.</summary>
    static string Veteran()
    {
        return Play.Device(3, Play.BothHeroesInBattle, stars: "0");
    }

    /// <summary>From the town through the chapter map and the level's preparation into its fight.</summary>
    static Play Fight(string dir, int level)
    {
        var play = Play.InTown(dir);
        play.EnterLevelFight(level);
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
            Assert.True(play.AttackUntil(Tips, "向右移动"));

            // the second marker: the first skill, then the attack finishes them
            WalkRight(play, 2.5);
            Assert.Contains("施展玉女剑法", play.Do("show " + Tips));
            play.Do("click " + Skills + "/Skill1", "wait 0.2", "click " + Skills + "/Skill1", "wait 1");
            Assert.True(play.AttackUntil(Tips, "向右移动"));

            // the last marker: the chief; the guide's last button step, then the attack wins
            WalkRight(play, 2.5);
            Assert.Contains("施展绝招", play.Do("show " + Tips));
            play.Do("click " + Skills + "/Skill2", "wait 0.2");
            Assert.True(play.AttackUntil(Result, "胜利"));

            Assert.True(play.UserInfo["Stage"]["1"] != null);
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

            Assert.True(play.AttackUntil("", "302000_201"));
            Assert.True(play.AttackUntil(Result, "胜利"));
            Assert.Equal(2, (int)play.UserInfo["Stage"]["3"]["PassCount"]);
        }
    }

    [Fact]
    public void MartialArtButtonMovesOnToTheNextChosenArtAfterEachUse()
    {
        using (var play = Fight(Play.Device(3, "{\"WuGong\":{\"101\":1,\"201\":1},\"EquipedWuGong\":[101,201]}", "0"), 3))
        {
            // two flags for two arts; the first is ready after its cooldown, used, and the second starts cooling
            const string Button = Skills + "/WuGong";
            Assert.Contains("Flag2", play.Do("show " + Button));
            play.Do("wait 13", "click " + Button, "wait 1");
            string button = play.Do("show " + Button);
            Assert.DoesNotContain("Flag2", button);
            Assert.Contains("cooltime \"11\"", button);

            // the last art used (pressed again while a blow holds the hero): the button goes
            play.Do("wait 12");
            for (int i = 0; i < 10 && play.Shows(Skills, "WuGong"); i++) play.Do("click " + Button, "wait 0.5");
            Assert.DoesNotContain("WuGong", play.Do("show " + Skills));
        }
    }

    [Fact]
    public void ChallengeLevelIsLostWhenTheHeroesFallAndTheReviveIsDeclined()
    {
        string dir = Veteran();
        using (var play = Fight(dir, 4))
        {
            // the chief strikes hard; the role falls, the partner takes over, then falls too: the revive offer
            for (int i = 0; i < 150 && !play.Shows(Huds, "HudBuyTips"); i++) play.Do("wait 1");
            Assert.Contains("HudBuyTips", play.Do("show " + Huds));
            // the player struck nothing: the partner fought on its own
            Assert.DoesNotContain("[1.00]", play.Do("show " + Huds + "/HudSingle/FightCharacterPanel_Boss/HealthSlider"));

            play.Do("click " + Huds + "/HudBuyTips/Panel/CloseBtn", "wait 1");
            Assert.Contains("LevelResultFailPanel", play.Do("show " + Result));
            Assert.True(play.UserInfo["Stage"]["4"] == null);
        }
    }
}
