/*
 * Exercises the love screen through Play's typed commands. Each test builds a device profile with
 * Play.Device, using stages passed and optional UserInfo JSON merged over it, then starts it in
 * town and taps the Love building through Love. It then clicks, waits and shows widgets, checking
 * the printed labels, the top panel's currencies and the UserInfo saved in prefs.json. The meal
 * test sets GAME_SERVER_TIME before the game starts and clears it in finally.
 */
using System;
using Xunit;
using static Play;

/// <summary>The love and beauty system (HudLove), opened from the town's Love building.</summary>
public class LoveTests
{
    /// <summary>
    /// Widget paths that the show and click commands take. The tab panels nest under Right, which
    /// nests under Hud.
    /// </summary>
    const string Hud = "UI Root/AllHuds/ShowHudRoot/HudLove";
    const string Right = Hud + "/LoveRightPanel";
    const string Major = Right + "/LoveMajorPanel";
    const string Gifts = Right + "/LoveSendLikingPanel";
    const string Meals = Right + "/LoveGetTiLiPanel";
    const string Boxes = Hud + "/LoveHappinessProgressPanel";

    [Fact]
    public void LockedSystemVeilsTheBeautyAndEveryActionOnlyTips()
    {
        // With only stage 1 passed, the system is still locked, and its tips name 1-6 as the
        // unlock stage.
        using (var play = Love(Play.Device(1)))
        {
            string hud = play.Do("show " + Hud);
            Assert.Contains("LoverDialog \"通过第6关就能一起双修噢\"", hud);
            Assert.Contains("MaskCloth", hud);
            // On a locked system the button only raises a tip, and the 0.2 s wait lets that tip
            // appear before it is read.
            play.Do("click " + Major + "/MajorBtn", "wait 0.2");
            Assert.Contains("m_tipslabel \"[fee11b]双修[-] 通关 [fee11b]1-6[-] 后解封\"", play.Do("show " + Hud + "/LoveTips"));
            play.Do("click " + Right + "/Tabs/LikingTab", "click " + Gifts + "/Gift1/SendBtn", "wait 0.2");
            Assert.Contains("m_tipslabel \"[fee11b]定情[-] 通关 [fee11b]1-6[-] 后解封\"", play.Do("show " + Hud + "/LoveTips"));
            // Silver stays at 2000 after the locked gift press, so that press took nothing.
            Assert.Contains("SilverNum \"2000\"", play.Do("show " + Top));
        }
    }

    [Fact]
    public void FirstBeautyIsOpenTheOthersAreLockedWithTheirConditions()
    {
        // Six stages passed unlock the first beauty but not the second.
        using (var play = Love(Play.Device(6)))
        {
            string hud = play.Do("show " + Hud);
            Assert.Contains("ChineseNameLbl \"[fcdda1]程英[-]\"", hud);
            Assert.Contains("LoverDialog \"走开！谁是你媳妇儿？\"", hud);
            Assert.DoesNotContain("MaskCloth", hud);
            Assert.Contains("ChengYing", hud);

            // The second beauty's avatar switches the shown beauty, and the 0.5 s wait lets the
            // panel refill.
            play.Do("click " + Hud + "/SelectItems/Lover2", "wait 0.5");
            hud = play.Do("show " + Hud);
            Assert.Contains("ChineseNameLbl \"[fcdda1]未攻略[-]\"", hud);
            Assert.Contains("LoverDialog \"过儿，是你吗？\"", hud);
            Assert.Contains("MaskCloth", hud);
            Assert.Contains("LuWuShuang", hud);
            play.Do("click " + Major + "/MajorBtn", "wait 0.2");
            // The doubled backslash matches a literal backslash-n in the printed label text, not a
            // line break.
            Assert.Contains("m_tipslabel \"攻略条件: [fee11b]程英定情≥2级\\n                      玩家等级≥10级[-]\"", play.Do("show " + Hud + "/LoveTips"));
            Assert.Contains("CurMaxMajorCount \"[ca0f00]5[-][613923]/5[-]\"", play.Do("show " + Major));
        }
    }

    [Fact]
    public void ShuangXiuSpendsTheDailyCountThenBuyTipsResetsIt()
    {
        using (var play = Love(Play.Device(6)))
        {
            // Five presses spend the whole daily count of 5. If silver starts at 2000, as in the
            // locked test, reaching 4500 means 500 per press.
            for (int i = 0; i < 5; i++) play.Do("click " + Major + "/MajorBtn", "wait 0.3");
            Assert.Contains("CurMaxMajorCount \"[ca0f00]0[-][613923]/5[-]\"", play.Do("show " + Major));
            Assert.Contains("SilverNum \"4500\"", play.Do("show " + Top));

            // A sixth press, with no count left, opens the buy prompt instead of acting.
            play.Do("click " + Major + "/MajorBtn", "wait 0.5");
            string tips = play.Do("show UI Root/AllHuds/ShowHudRoot/HudBuyTips");
            Assert.Contains("LeftBtnLbl \"免费重置双修次数\"", tips);
            play.Do("click UI Root/AllHuds/ShowHudRoot/HudBuyTips/Panel/LeftBtn", "wait 1");
            Assert.Contains("CurMaxMajorCount \"[ca0f00]4[-][613923]/5[-]\"", play.Do("show " + Major));
            // The saved happiness of beauty "1" after these presses is checked in UserInfo, not
            // only on screen.
            var lover = play.UserInfo["BeautyInfo"]["1"];
            Assert.Equal(60, (int)lover["Happiness"]);
        }
    }

    [Fact]
    public void GiftsRaiseLikingTheFirstIsFreeAndShortSilverOpensTheBuyPrompt()
    {
        // Liking is preset to 95 so that the gifts' effect can be read as a fixed total.
        using (var play = Love(Play.Device(6, "{\"BeautyInfo\":{\"1\":{\"Liking\":95}}}")))
        {
            play.Do("click " + Right + "/Tabs/LikingTab", "wait 0.2");
            Assert.Contains("AttackLbl \"+0\"", play.Do("show " + Hud + "/LoveGFXPanel"));
            // The first gift is free, so silver stays at 2000.
            play.Do("click " + Gifts + "/Gift1/SendBtn", "wait 1.5");
            Assert.Contains("SilverNum \"2000\"", play.Do("show " + Top));
            Assert.Contains("AttackLbl \"+10\"", play.Do("show " + Hud + "/LoveGFXPanel"));
            // The second gift costs 1500 silver, taking 2000 to 500, and liking goes from 95 to
            // 135 over the two gifts.
            play.Do("click " + Gifts + "/Gift2/SendBtn", "wait 1.5");
            Assert.Contains("SilverNum \"500\"", play.Do("show " + Top));
            Assert.Equal(135, (int)play.UserInfo["BeautyInfo"]["1"]["Liking"]);

            // With 500 silver left, the third gift opens the gold-or-silver buy prompt and leaves
            // liking unchanged.
            play.Do("click " + Gifts + "/Gift3/SendBtn", "wait 0.5");
            Assert.Contains("HudBuyGoldOrSilver", play.Do("show UI Root/AllHuds/ShowHudRoot"));
            Assert.Equal(135, (int)play.UserInfo["BeautyInfo"]["1"]["Liking"]);
        }
    }

    /// <summary>
    /// 12:30 falls inside the 12:00~14:00 meal window and 15:00 falls outside it. Both cases give
    /// 30 stamina (80 to 110), but the 15:00 claim leaves 80 gold instead of 100, which is a cost
    /// of 20 if gold starts at 100.
    /// </summary>
    [Theory]
    [InlineData("12:30:00", "领 取", 110, 100)]
    [InlineData("15:00:00", "补 领", 110, 80)]
    public void MealStaminaOncePerMealWindow(string time, string button, int tiLi, int gold)
    {
        // The clock must be set before Love starts the game. The finally block clears it so that
        // later tests run on the normal clock.
        Environment.SetEnvironmentVariable("GAME_SERVER_TIME", "2025-03-01 " + time);
        try
        {
            using (var play = Love(Play.Device(6)))
            {
                play.Do("click " + Right + "/Tabs/TiLiTab", "wait 0.2");
                string meals = play.Do("show " + Meals);
                Assert.Contains("GetBtnLbl \"" + button + "\"", meals);
                Assert.Contains("GetItemLbl \"[613923]18:00开饭[-]\"", meals);
                // Meal2 has no get button on the printed panel, so clicking its path throws
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => play.Do("click " + Meals + "/Meal2/GetBtn"));

                // The second click in the same window must not grant again, which the single +30
                // below confirms.
                play.Do("click " + Meals + "/Meal1/GetBtn", "wait 0.5", "click " + Meals + "/Meal1/GetBtn", "wait 0.5");
                Assert.Contains("GetBtnLbl \"已领取\"", play.Do("show " + Meals + "/Meal1"));
                string top = play.Do("show " + Top);
                Assert.Contains("TiLiZhiLbl \"" + tiLi + "/80\"", top);
                Assert.Contains("GoldNum \"" + gold + "\"", top);
            }
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_TIME", null); }
    }

    [Fact]
    public void HappinessRewardsAreTakenOnceAndOnlyWhenReached()
    {
        // Happiness 35 reaches the second box but not the third.
        using (var play = Love(Play.Device(6, "{\"BeautyInfo\":{\"1\":{\"Happiness\":35}}}")))
        {
            // Box2 is pressed twice and Box3 once. Only one reward is granted (silver 3000), and
            // only box 2 is recorded.
            play.Do("click " + Boxes + "/Box2", "wait 1", "click " + Boxes + "/Box2", "wait 1", "click " + Boxes + "/Box3", "wait 1");
            Assert.Contains("SilverNum \"3000\"", play.Do("show " + Top));
            // Formatting.None gives the compact "[2]" form for the comparison.
            Assert.Equal("[2]", play.UserInfo["BeautyInfo"]["1"]["ReceivedRewards"].ToString(Newtonsoft.Json.Formatting.None));
        }
    }

    [Fact]
    public void RulePanelOpensWithTheMealHoursAndCloses()
    {
        using (var play = Love(Play.Device(6)))
        {
            play.Do("click " + Hud + "/RuleBtn", "wait 0.2");
            // The rule panel lists the same lunch window that the meal test relies on.
            Assert.Contains("12：00~14:00、18:00~20:00、21:00~23:00", play.Do("show " + Hud + "/LoveRulePanel"));
            play.Do("click " + Hud + "/LoveRulePanel/CloseBtn", "wait 0.2");
            // Once closed, the panel no longer appears under the hud's printout.
            Assert.DoesNotContain("LoveRulePanel", play.Do("show " + Hud));
        }
    }

    /// <summary>The game after the town's Love building was tapped.</summary>
    static Play Love(string dir)
    {
        // InTown starts the game and waits 6 s on the start press. The caller disposes the
        // returned Play.
        var play = Play.InTown(dir);
        play.Do("click UI Root/AllHuds/ShowHudRoot/HudMain/NoNestCommonPanel/MainMiddlePanel/Love", "wait 2");
        return play;
    }
}
