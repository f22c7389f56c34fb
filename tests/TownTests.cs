using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The town and what runs in it by itself (issue 8), on profiles that passed some adventure levels.</summary>
public class TownTests
{
    const string Huds = "UI Root/AllHuds/ShowHudRoot";
    const string Menu = Huds + "/HudMainMenu";
    const string T = Huds + "/HudMain/NoNestCommonPanel";
    const string Day1 = "2030-01-02 10:00:00";

    /// <summary>A device whose profile has passed adventure levels 1..stages, changed further by edit (UserInfo).</summary>
    static string Device(int stages, Action<JObject> edit = null)
    {
        string dir;
        using (var play = new Play())
        {
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 2");
            dir = play.DataDir;
        }
        Edit(dir, info =>
        {
            var stage = new JObject();
            for (int i = 1; i <= stages; i++)
            {
                stage[i.ToString()] = JObject.Parse("{\"PassCount\":1,\"StarConditionType\":[]}");
            }
            info["Stage"] = stage;
            if (edit != null) edit(info);
        });
        return dir;
    }

    static void Edit(string dir, Action<JObject> edit)
    {
        string path = Path.Combine(dir, "prefs.json");
        var prefs = JObject.Parse(File.ReadAllText(path));
        var login = JObject.Parse(prefs["REQ_LOGIN_WEB"][1].ToString());
        edit((JObject)login["UserInfo"]);
        prefs["REQ_LOGIN_WEB"][1] = login.ToString();
        File.WriteAllText(path, prefs.ToString());
    }

    static JObject Info(Play play)
    {
        return (JObject)JObject.Parse(JObject.Parse(play.Prefs)["REQ_LOGIN_WEB"][1].ToString())["UserInfo"];
    }

    /// <summary>The device starts again at that server time (the scene's test clock) and enters the town.</summary>
    static Play Town(string dir, string time = Day1)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_TIME", time);
        try
        {
            var play = new Play(dir);
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6");
            return play;
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_TIME", null); }
    }

    static string Tip(Play play) { return play.Do("show " + Huds + "/HudTips"); }

    [Fact]
    public void TownBuildingsFollowTheAdventureAndButtonsOpenTheirHudOrTipTheLock()
    {
        using (var play = Town(Device(1)))
        {
            string middle = play.Do("show " + T + "/MainMiddlePanel");
            Assert.Contains("LockObj\n", middle);
            Assert.Contains("Text \"1-3解锁\"", middle);
            play.Do("click " + T + "/MainMiddlePanel/ZhenBaoGe", "wait 0.2");
            Assert.Contains("m_tipslabel \"[fee11b]商城[-] 通关 [fee11b]1-3[-] 后开启\"", Tip(play));
            play.Do("click " + T + "/MainBottomPanel/Equip", "wait 0.2");
            Assert.Contains("[fee11b]装备[-] 通关 [fee11b]1-3[-] 后开启", Tip(play));
            play.Do("click " + T + "/MainBottomPanel/LevelMap", "wait 0.5");
            Assert.Contains("CharpterText \"第一章\"", play.Do("show " + Huds + "/HudLevelMap"));
            // after level 1 the town is in daylight whatever the clock or the weather button says
            play.Do("click " + T + "/MainMiddlePanel/WeatherBtn", "wait 0.2");
            Assert.Equal("TownBg\n  Sun\n", play.Do("show " + T + "/MainMiddlePanel/TownBg"));
        }
        using (var play = Town(Device(2)))
        {
            Assert.Contains("CreatingObj", play.Do("show " + T + "/MainMiddlePanel/ZhenBaoGe"));
            Assert.Contains("Moon", play.Do("show " + T + "/MainMiddlePanel/TownBg"));
        }
        using (var play = Town(Device(3), "2030-01-02 22:00:00"))
        {
            // from level 3 on: the shop is open, the clock gives the night, the button switches night / day
            Assert.DoesNotContain("CreatingTown", play.Do("show " + T + "/MainMiddlePanel/ZhenBaoGe"));
            Assert.Equal("TownBg\n  Moon\n  Lanterns\n", play.Do("show " + T + "/MainMiddlePanel/TownBg"));
            play.Do("click " + T + "/MainMiddlePanel/WeatherBtn", "wait 0.2", "click " + T + "/MainMiddlePanel/WeatherBtn", "wait 0.2");
            Assert.Equal("TownBg\n  Sun\n", play.Do("show " + T + "/MainMiddlePanel/TownBg"));
        }
    }

    [Fact]
    public void ProfileRegistersFirstThenShowsTheRecords()
    {
        using (var play = Town(Device(1, info => info["Cards"] = JObject.Parse("{\"102\":1,\"138\":2}"))))
        {
            play.Do("click " + T + "/MainTopPanel/HeadBtn", "wait 2");
            Assert.Contains("HudCreateName", play.Do("show " + Huds));
            Assert.DoesNotContain("HudPlayerInfo", play.Do("show " + Huds));
            play.Do("click " + Huds + "/HudCreateName/OkBtn", "wait 3");
            string name = play.Do("show " + T + "/MainTopPanel/PlayerName").Split('"')[1];
            string left = play.Do("show " + Huds + "/HudPlayerInfo/PlayerInfoLeftPanel");
            Assert.Contains("PlayerName \"" + name + "\"", left);
            Assert.Contains("LvLbl \"1\"", left);
            Assert.Matches("UserId \"ID:\\d+\"", left);
            Assert.Contains(play.Do("show " + T + "/MainTopPanel/ZDL").Trim(), left);
            string right = play.Do("show " + Huds + "/HudPlayerInfo/PlayerInfoRightPanel");
            Assert.Equal(2, right.Split("Card (button)").Length - 1);
            // the duel and the integral match are still locked after level 1: no request, the lock shown
            Assert.Equal(2, right.Split("LockFlag").Length - 1);
            Assert.DoesNotContain("WaitingNetworkFlag", right);
        }
    }

    [Fact]
    public void NoticeThenBannersOnceADayAndABannerJumpsToItsHud()
    {
        string dir = Device(1);
        using (var play = Town(dir))
        {
            Assert.Contains("GongGaoLbl \"少侠好！", play.Do("show " + Huds + "/HudGongGao"));
            play.Do("click " + Huds + "/HudGongGao/Panel/CloseBtn", "wait 0.5");
            string pop = play.Do("show " + Huds + "/HudHuoDongPop");
            Assert.Contains("NextBtn (button)", pop);
            Assert.Equal(5, pop.Split("CDNPicPanel(Clone)").Length - 1);
            play.Do("click " + Huds + "/HudHuoDongPop/HuoDongPopPanel/PicPanelRoot/CDNPicPanel(Clone)/Root/Pic", "wait 1");
            Assert.Contains("CharpterText", play.Do("show " + Huds + "/HudLevelMap"));
            Assert.DoesNotContain("HudHuoDongPop", play.Do("show " + Huds));
        }
        using (var play = Town(dir))
        {
            // the same day: the once-a-day banner is not shown again, the every-login one is; a banner without a
            // jump goes on to the next, and after the last the pop-up closes
            play.Do("click " + Huds + "/HudGongGao/Panel/CloseBtn", "wait 0.5");
            string path = Huds + "/HudHuoDongPop/HuoDongPopPanel/PicPanelRoot";
            Assert.Single(play.Do("show " + path).Split('\n').Where(l => l.Trim() == "Pic (button)"));
            play.Do("click " + path + "/CDNPicPanel(Clone)/Root/Pic", "wait 1");
            Assert.DoesNotContain("HudHuoDongPop", play.Do("show " + Huds));
            Assert.DoesNotContain("HudLevelMap", play.Do("show " + Huds));
        }
    }

    [Fact]
    public void LoginRewardOncePerDayFromFiveOClock()
    {
        string dir = Device(2);
        using (var play = Town(dir))
        {
            string award = play.Do("show " + Huds + "/HudDailyAward/Panel/ItemRoot");
            Assert.Contains("DayIndexLbl \"第一天\"", award);
            Assert.Equal(1, award.Split("CanGetEffect").Length - 1);
            play.Do("click " + Huds + "/HudDailyAward/Panel/GetBtn", "wait 1.5");
            Assert.DoesNotContain("HudDailyAward", play.Do("show " + Huds));
            Assert.Equal(2000 + 5000, (int)Info(play)["Silver"]);
            Assert.Contains("SilverNum \"7000\"", play.Do("show " + T + "/MainTopPanel"));
        }
        using (var play = Town(dir, "2030-01-03 04:30:00"))
        {
            // before 05:00 it is still yesterday's reward day
            Assert.DoesNotContain("HudDailyAward", play.Do("show " + Huds));
            Assert.Equal(1, (int)Info(play)["WeekLoginRewardFlag"]);
        }
        using (var play = Town(dir, "2030-01-03 05:30:00"))
        {
            string award = play.Do("show " + Huds + "/HudDailyAward/Panel/ItemRoot");
            int day2 = award.IndexOf("第二天"), day3 = award.IndexOf("第三天");
            Assert.Contains("CanGetEffect", award.Substring(day2, day3 - day2));
            // closing the reward claims it as well
            play.Do("click " + Huds + "/HudDailyAward/Panel/CloseBtn", "wait 1.5");
            Assert.Equal(5, (int)Info(play)["Bag"]["102"]);
            Assert.Equal(2, (int)Info(play)["WeekLoginRewardFlag"]);
        }
    }

    static long Ticks(string time, int secondsBefore)
    {
        return DateTime.Parse(time).AddSeconds(-secondsBefore).Ticks;
    }

    [Fact]
    public void StaminaComesBackOfflineAndOverTimeUpToTheVipCap()
    {
        // 7 whole recovery intervals (8 min) offline and 15 s short of the 8th: +7 at login, +1 some seconds later
        string dir = Device(1, info =>
        {
            info["TiLi"] = 50;
            info["NetWorkPlayerTags"]["TiLiT"] = Ticks(Day1, 7 * 480 + 465).ToString();
        });
        using (var play = Town(dir))
        {
            Assert.Contains("TiLiZhiLbl \"57/80\"", play.Do("show " + T + "/MainTopPanel"));
            play.Do("wait 12");
            Assert.Contains("TiLiZhiLbl \"58/80\"", play.Do("show " + T + "/MainTopPanel"));
            Assert.Equal(58, (int)Info(play)["TiLi"]);
        }
        // long offline: filled to the cap, no further; a diamond VIP's cap is 120
        dir = Device(1, info =>
        {
            info["TiLi"] = 70;
            info["NetWorkPlayerTags"]["TiLiT"] = Ticks(Day1, 36000).ToString();
        });
        using (var play = Town(dir))
        {
            play.Do("wait 2");
            Assert.Contains("TiLiZhiLbl \"80/80\"", play.Do("show " + T + "/MainTopPanel"));
        }
        Edit(dir, info =>
        {
            info["VipType"] = 3;
            info["NetWorkPlayerTags"]["TiLiT"] = Ticks(Day1, 36000).ToString();
        });
        using (var play = Town(dir))
        {
            Assert.Contains("TiLiZhiLbl \"120/120\"", play.Do("show " + T + "/MainTopPanel"));
        }
    }

    [Fact]
    public void RedPointsLightWhenTheirConditionHolds()
    {
        const string xiaKe = T + "/MainBottomPanel/XiaKe/RedPoint";
        // star 1 of hero 102 takes 20 fragments
        using (var play = Town(Device(2, info => info["Bag"] = JObject.Parse("{\"102\":25}"))))
        {
            Assert.Contains("RedPointObj", play.Do("show " + xiaKe));
            Assert.Contains("RedPointObj", play.Do("show " + T + "/MainMiddlePanel/PaiHangBang/RedPoint"));
        }
        using (var play = Town(Device(2, info => info["Bag"] = JObject.Parse("{\"102\":19}"))))
        {
            Assert.DoesNotContain("RedPointObj", play.Do("show " + xiaKe));
        }
    }

    [Fact]
    public void CombatPowerIsComputedAtLoginFromTheHeroes()
    {
        string one;
        using (var play = Town(Device(1, info => { info["Attack"] = 999999; info["Defence"] = 0; info["Health"] = 1; })))
        {
            one = play.Do("show " + T + "/MainTopPanel/ZDL");
            var info = Info(play);
            Assert.Equal(251, (int)info["Attack"]);
            Assert.Contains("ZDL \"" + (int)(3.5 * 251 + 11.7 * (int)info["Defence"] + (int)info["Health"]) + "\"", one);
        }
        using (var play = Town(Device(1, info => info["Cards"] = JObject.Parse("{\"102\":1,\"138\":1}"))))
        {
            int zdl(string s) => int.Parse(s.Split('"')[1]);
            Assert.True(zdl(play.Do("show " + T + "/MainTopPanel/ZDL")) > zdl(one));
        }
    }
}
