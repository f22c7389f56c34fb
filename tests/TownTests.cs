/*
 * Checks the town on prepared profiles: building locks and their tips, the day or night
 * background, naming before the player record, the notice and banner pop-ups, the daily login
 * reward, stamina recovery, red points and the combat power figure. Each test gets a profile
 * directory from Play.Device, sometimes with a callback that edits its JSON info. It opens a Play
 * session on that directory at a given clock time inside a using block, and compares text read
 * back from node paths under Town and Huds. Where one directory is reused across sessions, the
 * later session depends on what the earlier one left behind, so the order of the using blocks
 * matters.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static Play;

/// <summary>The town and what runs in it by itself, on profiles that passed some adventure levels.</summary>
public class TownTests
{
    /// <summary>
    /// Reads the HudTips node, which holds the lock message after a locked building or button is
    /// clicked.
    /// </summary>
    static string Tip(Play play) { return play.Do("show " + Huds + "/HudTips"); }

    [Fact]
    public void TownBuildingsFollowTheAdventureAndButtonsOpenTheirHudOrTipTheLock()
    {
        using (var play = Play.InTown(Play.Device(1), Day1))
        {
            string middle = play.Do("show " + Town + "/MainMiddlePanel");
            // Profile 1 still sees the lock object on the middle panel, along with the level that
            // unlocks it.
            Assert.Contains("LockObj\n", middle);
            Assert.Contains("Text \"1-3解锁\"", middle);
            play.Do("click " + Town + "/MainMiddlePanel/ZhenBaoGe", "wait 0.2");
            Assert.Contains("m_tipslabel \"[fee11b]商城[-] 通关 [fee11b]1-3[-] 后开启\"", Tip(play));
            play.Do("click " + Town + "/MainBottomPanel/Equip", "wait 0.2");
            Assert.Contains("[fee11b]装备[-] 通关 [fee11b]1-3[-] 后开启", Tip(play));
            play.Do("click " + Town + "/MainBottomPanel/LevelMap", "wait 0.5");
            Assert.Contains("CharpterText \"第一章\"", play.Do("show " + Huds + "/HudLevelMap"));
            // after level 1 the town is in daylight whatever the clock or the weather button says
            play.Do("click " + Town + "/MainMiddlePanel/WeatherBtn", "wait 0.2");
            Assert.Equal("TownBg\n  Sun\n", play.Do("show " + Town + "/MainMiddlePanel/TownBg"));
        }
        // Profile 2 has passed a further level, so the shop shows as under construction rather
        // than locked, and the background is night at the Day1 clock.
        using (var play = Play.InTown(Play.Device(2), Day1))
        {
            Assert.Contains("CreatingObj", play.Do("show " + Town + "/MainMiddlePanel/ZhenBaoGe"));
            Assert.Contains("Moon", play.Do("show " + Town + "/MainMiddlePanel/TownBg"));
        }
        // An explicit evening time is passed here instead of Day1, so that the clock decides
        // between day and night.
        using (var play = Play.InTown(Play.Device(3), "2030-01-02 22:00:00"))
        {
            // from level 3 on: the shop is open, the clock gives the night, the button switches night / day
            Assert.DoesNotContain("CreatingTown", play.Do("show " + Town + "/MainMiddlePanel/ZhenBaoGe"));
            Assert.Equal("TownBg\n  Moon\n  Lanterns\n", play.Do("show " + Town + "/MainMiddlePanel/TownBg"));
            // The button is pressed twice, with a wait after each press, before the background is
            // read again as plain Sun.
            play.Do("click " + Town + "/MainMiddlePanel/WeatherBtn", "wait 0.2", "click " + Town + "/MainMiddlePanel/WeatherBtn", "wait 0.2");
            Assert.Equal("TownBg\n  Sun\n", play.Do("show " + Town + "/MainMiddlePanel/TownBg"));
        }
    }

    [Fact]
    public void ProfileRegistersFirstThenShowsTheRecords()
    {
        using (var play = Play.InTown(Play.Device(1, info => info["Cards"] = JObject.Parse("{\"102\":1,\"138\":2}")), Day1))
        {
            play.Do("click " + Town + "/MainTopPanel/HeadBtn", "wait 2");
            Assert.Contains("HudCreateName", play.Do("show " + Huds));
            Assert.DoesNotContain("HudPlayerInfo", play.Do("show " + Huds));
            play.Do("click " + Huds + "/HudCreateName/OkBtn", "wait 3");
            // Splitting on the quote character and taking index 1 yields the quoted value; for
            // example, PlayerName "abc" splits into "PlayerName ", "abc" and "", which gives abc.
            string name = play.Do("show " + Town + "/MainTopPanel/PlayerName").Split('"')[1];
            string left = play.Do("show " + Huds + "/HudPlayerInfo/PlayerInfoLeftPanel");
            Assert.Contains("PlayerName \"" + name + "\"", left);
            Assert.Contains("LvLbl \"1\"", left);
            Assert.Matches("UserId \"ID:\\d+\"", left);
            // The combat power line shown in the town's top panel must appear unchanged inside the
            // player info panel.
            Assert.Contains(play.Do("show " + Town + "/MainTopPanel/ZDL").Trim(), left);
            string right = play.Do("show " + Huds + "/HudPlayerInfo/PlayerInfoRightPanel");
            // Split(...).Length - 1 counts occurrences, since n separators give n + 1 parts; two
            // card buttons are expected for the two cards, 102 and 138, put into Cards above.
            Assert.Equal(2, right.Split("Card (button)").Length - 1);
            // the duel and the integral match are still locked after level 1: no request, the lock shown
            Assert.Equal(2, right.Split("LockFlag").Length - 1);
            Assert.DoesNotContain("WaitingNetworkFlag", right);
        }
    }

    [Fact]
    public void NoticeThenBannersOnceADayAndABannerJumpsToItsHud()
    {
        // The directory is kept so that the second session reopens the same profile on the same
        // day and sees the banners that were already shown.
        string dir = Play.Device(1);
        using (var play = Play.InTown(dir, Day1))
        {
            Assert.Contains("GongGaoLbl \"少侠好！", play.Do("show " + Huds + "/HudGongGao"));
            play.Do("click " + Huds + "/HudGongGao/Panel/CloseBtn", "wait 0.5");
            string pop = play.Do("show " + Huds + "/HudHuoDongPop");
            Assert.Contains("NextBtn (button)", pop);
            // Five banner panels are expected in the first pop-up of the day.
            Assert.Equal(5, pop.Split("CDNPicPanel(Clone)").Length - 1);
            play.Do("click " + Huds + "/HudHuoDongPop/HuoDongPopPanel/PicPanelRoot/CDNPicPanel(Clone)/Root/Pic", "wait 1");
            Assert.Contains("CharpterText", play.Do("show " + Huds + "/HudLevelMap"));
            Assert.DoesNotContain("HudHuoDongPop", play.Do("show " + Huds));
        }
        using (var play = Play.InTown(dir, Day1))
        {
            // the same day: the once-a-day banner is not shown again, the every-login one is; a banner without a
            // jump goes on to the next, and after the last the pop-up closes
            play.Do("click " + Huds + "/HudGongGao/Panel/CloseBtn", "wait 0.5");
            string path = Huds + "/HudHuoDongPop/HuoDongPopPanel/PicPanelRoot";
            // Only one line of the dump may read exactly "Pic (button)", because Trim drops the
            // indentation before the comparison.
            Assert.Single(play.Do("show " + path).Split('\n').Where(l => l.Trim() == "Pic (button)"));
            play.Do("click " + path + "/CDNPicPanel(Clone)/Root/Pic", "wait 1");
            Assert.DoesNotContain("HudHuoDongPop", play.Do("show " + Huds));
            Assert.DoesNotContain("HudLevelMap", play.Do("show " + Huds));
        }
    }

    [Fact]
    public void LoginRewardOncePerDayFromFiveOClock()
    {
        // Both later sessions reuse this profile, so the claim made here determines what they
        // expect.
        string dir = Play.Device(2);
        using (var play = Play.InTown(dir, Day1))
        {
            string award = play.Do("show " + Huds + "/HudDailyAward/Panel/ItemRoot");
            Assert.Contains("DayIndexLbl \"第一天\"", award);
            Assert.Equal(1, award.Split("CanGetEffect").Length - 1);
            play.Do("click " + Huds + "/HudDailyAward/Panel/GetBtn", "wait 1.5");
            Assert.DoesNotContain("HudDailyAward", play.Do("show " + Huds));
            // The expected silver is the sum 2000 + 5000 = 7000, which must agree with the top
            // panel label checked next.
            Assert.Equal(2000 + 5000, (int)play.UserInfo["Silver"]);
            Assert.Contains("SilverNum \"7000\"", play.Do("show " + Town + "/MainTopPanel"));
        }
        using (var play = Play.InTown(dir, "2030-01-03 04:30:00"))
        {
            // before 05:00 it is still yesterday's reward day
            Assert.DoesNotContain("HudDailyAward", play.Do("show " + Huds));
            // At 04:30 the flag is still 1 from the first claim, because no new reward day has
            // begun.
            Assert.Equal(1, (int)play.UserInfo["WeekLoginRewardFlag"]);
        }
        using (var play = Play.InTown(dir, "2030-01-03 05:30:00"))
        {
            string award = play.Do("show " + Huds + "/HudDailyAward/Panel/ItemRoot");
            // Substring takes the text between the day-two and day-three labels; if either label
            // is missing, or day three comes first, IndexOf or Substring fails and the test fails
            // with it.
            int day2 = award.IndexOf("第二天"), day3 = award.IndexOf("第三天");
            Assert.Contains("CanGetEffect", award.Substring(day2, day3 - day2));
            // closing the reward claims it as well
            play.Do("click " + Huds + "/HudDailyAward/Panel/CloseBtn", "wait 1.5");
            // After the close button, the bag holds 5 of item 102 and the flag has advanced to 2.
            Assert.Equal(5, (int)play.UserInfo["Bag"]["102"]);
            Assert.Equal(2, (int)play.UserInfo["WeekLoginRewardFlag"]);
        }
    }

    /// <summary>
    /// Returns the ticks of the parsed time moved back by secondsBefore; for example, Ticks(Day1,
    /// 3825) is Day1 minus 3825 seconds, the offset used below.
    /// </summary>
    static long Ticks(string time, int secondsBefore)
    {
        return DateTime.Parse(time).AddSeconds(-secondsBefore).Ticks;
    }

    [Fact]
    public void StaminaComesBackOfflineAndOverTimeUpToTheVipCap()
    {
        // 7 whole recovery intervals (8 min) offline and 15 s short of the 8th: +7 at login, +1 some seconds later
        string dir = Play.Device(1, info =>
        {
            info["TiLi"] = 50;
            // 7 * 480 + 465 = 3825 seconds before login, which is 3360 seconds of whole intervals
            // plus 465 seconds of the next.
            info["NetWorkPlayerTags"]["TiLiT"] = Ticks(Day1, 7 * 480 + 465).ToString();
        });
        using (var play = Play.InTown(dir, Day1))
        {
            Assert.Contains("TiLiZhiLbl \"57/80\"", play.Do("show " + Town + "/MainTopPanel"));
            play.Do("wait 12");
            Assert.Contains("TiLiZhiLbl \"58/80\"", play.Do("show " + Town + "/MainTopPanel"));
            Assert.Equal(58, (int)play.UserInfo["TiLi"]);
        }
        // long offline: filled to the cap, no further; a diamond VIP's cap is 120
        dir = Play.Device(1, info =>
        {
            info["TiLi"] = 70;
            // 36000 seconds is 75 intervals of 480 seconds, far more than the 10 points needed
            // from 70 to reach the cap of 80.
            info["NetWorkPlayerTags"]["TiLiT"] = Ticks(Day1, 36000).ToString();
        });
        using (var play = Play.InTown(dir, Day1))
        {
            play.Do("wait 2");
            Assert.Contains("TiLiZhiLbl \"80/80\"", play.Do("show " + Town + "/MainTopPanel"));
        }
        // The same directory is edited in place: VipType becomes 3 and the recovery time is pushed
        // back 36000 seconds again, so that the higher cap can be reached.
        Play.EditUserInfo(dir, info =>
        {
            info["VipType"] = 3;
            info["NetWorkPlayerTags"]["TiLiT"] = Ticks(Day1, 36000).ToString();
        });
        using (var play = Play.InTown(dir, Day1))
        {
            Assert.Contains("TiLiZhiLbl \"120/120\"", play.Do("show " + Town + "/MainTopPanel"));
        }
    }

    [Fact]
    public void RedPointsLightWhenTheirConditionHolds()
    {
        const string xiaKe = Town + "/MainBottomPanel/XiaKe/RedPoint";
        // star 1 of hero 102 takes 20 fragments
        using (var play = Play.InTown(Play.Device(2, info => info["Bag"] = JObject.Parse("{\"102\":25}")), Day1))
        {
            // With 25 fragments, at least the 20 needed for the star, the hero button's red point
            // is lit, and the middle panel's PaiHangBang red point is lit as well.
            Assert.Contains("RedPointObj", play.Do("show " + xiaKe));
            Assert.Contains("RedPointObj", play.Do("show " + Town + "/MainMiddlePanel/PaiHangBang/RedPoint"));
        }
        using (var play = Play.InTown(Play.Device(2, info => info["Bag"] = JObject.Parse("{\"102\":19}")), Day1))
        {
            // With 19 fragments, one short of 20, no red point is shown.
            Assert.DoesNotContain("RedPointObj", play.Do("show " + xiaKe));
        }
    }

    [Fact]
    public void CombatPowerIsComputedAtLoginFromTheHeroes()
    {
        string one;
        // The absurd stored stats check that login replaces them; Attack comes back as 251 rather
        // than 999999.
        using (var play = Play.InTown(Play.Device(1, info => { info["Attack"] = 999999; info["Defence"] = 0; info["Health"] = 1; }), Day1))
        {
            one = play.Do("show " + Town + "/MainTopPanel/ZDL");
            var info = play.UserInfo;
            Assert.Equal(251, (int)info["Attack"]);
            // The expected power is (int)(3.5 * Attack + 11.7 * Defence + Health), with Defence
            // and Health read back after login; 3.5 * 251 alone already gives 878.5.
            Assert.Contains("ZDL \"" + (int)(3.5 * 251 + 11.7 * (int)info["Defence"] + (int)info["Health"]) + "\"", one);
        }
        using (var play = Play.InTown(Play.Device(1, info => info["Cards"] = JObject.Parse("{\"102\":1,\"138\":1}")), Day1))
        {
            // This local function parses the number between the first pair of quotes in a ZDL
            // line.
            int zdl(string s) => int.Parse(s.Split('"')[1]);
            // A profile holding both heroes 102 and 138 must show a strictly higher power than the
            // first session's profile.
            Assert.True(zdl(play.Do("show " + Town + "/MainTopPanel/ZDL")) > zdl(one));
        }
    }
}
