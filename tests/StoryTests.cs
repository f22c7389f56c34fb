using System;
using Xunit;
using static Play;

/// <summary>Story, guides and shared pop-ups: plots in the town and in a level's waves, the level-2 fight
/// guide, a system's unlock guide, the item details and the awards pop-up.</summary>
public class StoryTests
{
    const string Dialog = Huds + "/HudPlotDialog";

    /// <summary>A registered device whose profile has the given adventure levels passed, with both heroes.</summary>
    static string Device(int passed)
    {
        return Play.Device(passed, Play.BothHeroesInBattle, stars: "0");
    }

    static string Show(Play play, string path)
    {
        try { return play.Do("show " + path); }
        catch (ArgumentException) { return ""; }
    }

    [Fact]
    public void ChapterEndStoryPlaysInTheTownCaptionByCaptionAndChainsToItsDialog()
    {
        using (var play = Play.InTown(Device(8)))
        {
            play.EnterLevelFight(9);
            Assert.True(play.AttackUntil(Huds + "/HudLevelResult/LevelResultVictoryPanel/Title", "胜利", buttonMayHide: true));
            play.Do("wait 2.5", "click " + Huds + "/HudLevelResult/LevelResultVictoryPanel/CloseBtn", "wait 4");

            // the chapter's story (plot 100001): captions one after another, the earlier ones stay for the last
            string story = Show(play, Huds + "/HudPlotStory");
            Assert.Contains("Lbl1 \"风陵渡的山贼一扫而空\"", story);
            Assert.DoesNotContain("Lbl2", story);
            play.Do("wait 3");
            Assert.Contains("Lbl2 \"杨过的名号渐渐在江湖上传开\"", Show(play, Huds + "/HudPlotStory"));
            play.Do("click " + Huds + "/HudPlotStory/Bg", "wait 0.2");
            Assert.Contains("Lbl3 \"第一章 风陵渡 完\"", Show(play, Huds + "/HudPlotStory"));

            // its last caption chains to a dialog; a tap while a line is typed shows the whole line, not the next one
            play.Do("wait 3.5");
            Assert.DoesNotContain("HudPlotStory", Show(play, Huds));
            play.Do("click " + Dialog + "/Content", "wait 0.1");
            Assert.Contains("Content \"风陵渡的事总算了结了。\"", Show(play, Dialog));
            play.Do("click " + Dialog + "/Content", "wait 0.1", "click " + Dialog + "/Content", "wait 0.1");
            Assert.Contains("Content \"下一站，襄阳城！\"", Show(play, Dialog));
            play.Do("click " + Dialog + "/Content", "wait 0.5");
            Assert.DoesNotContain("HudPlotDialog", Show(play, Huds));
        }
    }

    [Fact]
    public void LevelTwoOpensWithItsWavePlotAndIsPlayedThroughItsFightGuide()
    {
        using (var play = Play.InTown(Device(1)))
        {
            play.EnterLevelFight(2);
            play.Do("wait 2");
            // the first wave's plot: lines typed one by one, a tap completes one, the next tap goes on, skip ends it
            play.Do("click " + Dialog + "/Content", "wait 0.1");
            Assert.Contains("Content \"风陵渡口夜色正浓，听说有山贼在此作乱。\"", Show(play, Dialog));
            play.Do("click " + Dialog + "/Content", "wait 0.1", "click " + Dialog + "/Content", "wait 0.1");
            Assert.Contains("NameLbl \"船夫\"", Show(play, Dialog));
            play.Do("click " + Dialog + "/SkipBtn", "wait 0.5");
            Assert.DoesNotContain("HudPlotDialog", Show(play, Huds));

            // the level's own guide: walk to the marker, the bandits come and the finger points at the ultimate
            Assert.Contains("向右移动", Show(play, Tips));
            play.Do("press " + Joystick, "drag " + Joystick + " 200 0", "wait 1", "release " + Joystick, "wait 1");
            Assert.Contains("施展绝招", Show(play, Tips));
            Assert.Contains("Finger(Clone)", Show(play, Skills + "/Skill2"));
            // a harmless mistake: the attack button is not the one pointed at, the guide waits
            play.Do("click " + Skills + "/Attack", "wait 0.5");
            Assert.Contains("施展绝招", Show(play, Tips));
            play.Do("click " + Skills + "/Skill2", "wait 2");

            // the bandits fall: the chief comes with his line (no skip while the guide holds it); the attack ends it
            Assert.True(play.AttackUntil(Tips, "山贼头目来了", buttonMayHide: true));
            play.Do("wait 1.5");
            string chief = Show(play, Dialog);
            Assert.Contains("NameLbl \"山贼头目\"", chief);
            Assert.DoesNotContain("SkipBtn", chief);
            play.Do("click " + Skills + "/Attack", "wait 1");
            Assert.DoesNotContain("HudPlotDialog", Show(play, Huds));
            Assert.Contains("霸体", Show(play, Tips));
            play.Do("click " + Skills + "/Skill1", "wait 0.5");

            // the guard breaks, the chief falls: the pass plot (director: bars, the hero's line), then the result
            Assert.True(play.AttackUntil(Huds, "HudPlotDirector", buttonMayHide: true));
            Assert.True(play.AttackUntil(Huds + "/HudLevelResult/LevelResultVictoryPanel/Title", "胜利", buttonMayHide: true));
            Assert.Contains("\"2\"", play.UserInfo["Stage"].ToString());
        }
    }

    [Fact]
    public void UnlockGuideLeadsButtonByButtonComesBackUntilFinishedAndNotAfter()
    {
        string dir = Device(3);
        const string equip = Town + "/MainBottomPanel/Equip";
        const string item = Huds + "/HudEquip/EquipItemsGrid/EquipItem(Clone)#";
        using (var play = Play.InTown(dir))
        {
            // the equipment unlocks at 1-3: its guide points the finger at the town's equipment button
            Assert.Contains("装备已开启", Show(play, Tips));
            Assert.Contains("Finger(Clone)", Show(play, equip));
        }
        using (var play = Play.InTown(dir))
        {
            // left unfinished, it comes back on the next start; pressing the button moves it on to the ring
            Assert.Contains("Finger(Clone)", Show(play, equip));
            play.Do("click " + equip, "wait 2");
            Assert.Contains("戒指", Show(play, Tips));
            Assert.Contains("Finger(Clone)", Show(play, item + "3"));
            // a harmless mistake: another piece is pressed, the guide stays on the ring
            play.Do("click " + item + "0", "wait 0.5");
            Assert.Contains("Finger(Clone)", Show(play, item + "3"));
            play.Do("click " + item + "3", "wait 0.5");
            Assert.DoesNotContain("戒指", Show(play, Tips));
        }
        using (var play = Play.InTown(dir))
        {
            // finished: it does not come back
            Assert.DoesNotContain("装备已开启", Show(play, Tips));
            Assert.DoesNotContain("Finger(Clone)", Show(play, equip));
        }
    }

    [Fact]
    public void PopUpsShowAnItemsDetailsAndTheGainsThenGoAway()
    {
        using (var play = Play.InTown(Device(2)))
        {
            string day = Huds + "/HudDailyAward/Panel/ItemRoot/DailyAwardItem(Clone)#";
            play.Do("click " + day + "1/ItemRoot/Item(Clone)", "wait 0.5");
            string detail = Show(play, Huds + "/HudItemDetail");
            Assert.Contains("Name \"[2bb6ff]杨过碎片[-]\"", detail);
            Assert.Contains("Content \"集齐后可招募或升星杨过。\"", detail);
            // another item: the same pop-up shows that one
            play.Do("click " + day + "2/ItemRoot/Item(Clone)", "wait 0.5");
            Assert.Contains("元宝", Show(play, Huds + "/HudItemDetail"));
            play.Do("click " + Huds + "/HudItemDetail/Mask(Clone)", "wait 0.5");
            Assert.DoesNotContain("HudItemDetail", Show(play, Huds));
            // a harmless mistake: a locked system's button only tells when it opens
            play.Do("click " + Town + "/MainBottomPanel/WuXue", "wait 0.2");
            Assert.Contains("通关", Show(play, Tips));
            Assert.DoesNotContain("HudWuXue", Show(play, Huds));

            // gains float up in the awards pop-up (the welcome mail's gold and silver), which then closes itself
            play.Do("click " + Town + "/MainTopPanel/MailBtn", "wait 1", "click " + Huds + "/HudCreateName/OkBtn", "wait 3",
                "click " + Huds + "/HudMail/currMail/ReceiveBtn", "wait 0.3");
            string gains = Show(play, Huds + "/HudAwardsPanel/ItemRoot");
            Assert.Contains("m_itemname \"元宝\"", gains);
            Assert.Contains("m_numLabel \"1.0w\"", gains);
            play.Do("wait 2");
            Assert.DoesNotContain("HudAwardsPanel", Show(play, Huds));
        }
    }
}
