using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using static Play;

/// <summary>
/// Elite levels, resource trials, the sweep and the item-source finder. Each test starts a player whose
/// saved profile has passed the first chapter (the systems open), changed as the case needs, and works the huds from
/// the town.
/// </summary>
public class EliteTests
{
    const string Card = Huds + "/HudEliteLevel/EliteLevelMiddlePanel/ScrollView/ItemRoot/EliteLevelItem#";
    const string EliteBottom = Huds + "/HudEliteLevel/EliteLevelBottomPanel/";
    const string Mop = Huds + "/HudMopping/";

    /// <summary>A device past chapter 1 (levels 1-9 with three stars), its profile's UserInfo changed further by edit.</summary>
    static string Device(Action<JObject> edit)
    {
        return Play.Device(9, edit, stars: "0,1,2");
    }

    static JObject Stage(int passCount, string stars)
    {
        return JObject.Parse("{\"PassCount\":" + passCount + ",\"StarConditionType\":[" + stars + "]}");
    }

    /// <summary>Drags the elite list by dx and lets it centre on the nearest card.</summary>
    static void DragCards(Play play, int card, int dx)
    {
        play.Do("press " + Card + card, "drag " + Card + card + " " + dx + " 0", "release " + Card + card, "wait 0.5");
    }

    [Fact]
    public void EliteLevelsCountAttemptsBuyMoreAndAreFoughtToTheResult()
    {
        // Level 2001 used up today (3 of 3) with two stars; 2002 is the next, 2003 beyond it.
        string dir = Device(info => info["Stage"]["2001"] = Stage(3, "0,1"));
        using (var play = Play.InTown(dir))
        {
            play.Do("click " + Town + "/MainMiddlePanel/EliteLevel", "wait 2");
            Assert.Contains("TimesToPass \"0\"", play.Do("show " + Card + "0"));
            Assert.Equal(2, Regex.Matches(play.Do("show " + Card + "0/UnlockedRoot/Star"), "^ +[123]$", RegexOptions.Multiline).Count);
            Assert.Contains("TimesToPass \"3\"", play.Do("show " + Card + "1"));
            Assert.Contains("LockedRoot \"未解锁\"", play.Do("show " + Card + "2"));

            // the centred card's star conditions
            const string Conditions = Huds + "/HudEliteLevel/EliteLevelMiddlePanel/EliteLevelConditionPanel";
            play.Do("click " + Card + "1/UnlockedRoot/DetailBtn", "wait 0.2");
            Assert.Contains("Condition_3 \"不使用药水\"", play.Do("show " + Conditions));
            play.Do("click " + Conditions + "/CloseBtn");

            // a harmless mistake: the card after the next one is centred and sent out
            DragCards(play, 1, -280);
            play.Do("click " + EliteBottom + "GoBtn", "wait 0.2");
            Assert.Contains("前置关卡未通关", play.Do("show " + Tips));

            // no attempt left: going out offers the reset; the free reset zeroes the count and opens the preparation
            DragCards(play, 2, 560);
            play.Do("click " + EliteBottom + "GoBtn", "wait 0.5");
            Assert.Contains("LeftBtnLbl \"免费重置挑战次数\"", play.Do("show " + Huds + "/HudBuyTips"));
            play.Do("click " + Huds + "/HudBuyTips/Panel/LeftBtn", "wait 1");
            Assert.Equal(0, (int)play.UserInfo["Stage"]["2001"]["PassCount"]);
            Assert.Contains("LevelNameLbl \"雾锁侠客岛\"", play.Do("show " + Huds + "/HudLevelReady/LevelReadyLeftPanel"));

            // the fight, won as in the adventure: one attempt and 12 stamina taken, the third star kept, back to the list
            int tiLi = (int)play.UserInfo["TiLi"];
            play.Do("click " + Huds + "/HudLevelReady/LevelReadyBottomPanel/GoBtn", "wait 4");
            Assert.StartsWith("scene Test\n", play.Do("show"));
            Assert.True(play.AttackUntil(Result, "胜利"));
            var stage = play.UserInfo["Stage"]["2001"];
            Assert.Equal(1, (int)stage["PassCount"]);
            Assert.Equal(3, stage["StarConditionType"].Count());
            Assert.Equal(tiLi - 12, (int)play.UserInfo["TiLi"]);
            play.Do("wait 2.5", "click " + Result + "/LevelResultVictoryPanel/CloseBtn", "wait 8");
            Assert.Contains("TimesToPass \"2\"", play.Do("show " + Card + "0"));
        }
    }

    [Fact]
    public void ResourceTrialsKeepTheirDailyTriesAndFinishInOneClick()
    {
        // Level 3; the silver trial was used up yesterday, the exp trial fought a moment ago with 2 tries left.
        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
        string dir = Device(info =>
        {
            info["Exp"] = 300;
            info["NetWorkPlayerTags"]["REQ_RESOURCE_LEVEL_INFO"] = "{\"Result\":0,\"info\":[{\"type\":1001,\"lasttime\":\"" + yesterday
                + "\",\"leftnum\":0},{\"type\":1002,\"lasttime\":\"" + now + "\",\"leftnum\":2}]}";
        });
        const string Silver = Huds + "/HudResources/ResourcesShangJinPanel";
        const string Exp = Huds + "/HudResources/ResourcesLiLianPanel";
        using (var play = Play.InTown(dir))
        {
            play.Do("click " + Town + "/MainMiddlePanel/Resources", "wait 1");
            Assert.Contains("今日剩余[-][ef1e02]3[-]", play.Do("show " + Silver));
            string exp = play.Do("show " + Exp);
            Assert.Contains("今日剩余[-][ef1e02]2[-]", exp);
            Assert.Contains("CountDownLbl \"战斗冷却: 09:", exp);

            // a harmless mistake: the exp trial tapped while it cools down
            play.Do("click " + Exp, "wait 0.2");
            Assert.Contains("请稍后再来", play.Do("show " + Tips));

            // the silver trial's fight: 500 + 10 a level, one try taken and the cool-down started
            int silver = (int)play.UserInfo["Silver"];
            play.Do("click " + Silver, "wait 4");
            Assert.True(play.AttackUntil(Result, "银币"));
            Assert.Contains("RewardNumLbl \"x 530\"", play.Do("show " + Result));
            Assert.Equal(silver + 530, (int)play.UserInfo["Silver"]);
            // The result ignores a close in its first 2 s after its requests are answered, which a busy machine delays: tap again.
            for (int i = 0; i < 5 && play.Do("show").StartsWith("scene Test\n"); i++)
            {
                play.Do("wait 2.5", "click " + Result + "/HudLevelResourceResult/CloseBtn", "wait 8");
            }
            for (int i = 0; i < 10 && !play.Shows(Silver, "今日剩余"); i++) play.Do("wait 1");
            string back = play.Do("show " + Silver);
            Assert.Contains("今日剩余[-][ef1e02]2[-]", back);
            Assert.Contains("CountDownRoot", back);

            // the exp trial's two tries finished in one click for 30 x 2/3 gold
            play.Do("click " + Exp + "/YiJianBtn", "wait 0.5");
            string prompt = play.Do("show " + Huds + "/HudPrompt");
            Assert.Contains("快速完成经验关卡", prompt);
            Assert.Contains("CostGoldLbl \"20\"", prompt);
            int gold = (int)play.UserInfo["Gold"];
            play.Do("click " + Huds + "/HudPrompt/Panel/CommitBtn", "wait 1");
            Assert.Contains("RewardNumLbl \"x 460\"", play.Do("show " + Result));
            Assert.Equal(gold - 20, (int)play.UserInfo["Gold"]);
            Assert.Equal(760, (int)play.UserInfo["Exp"]);
            Assert.Matches("\"type\":1002,[^}]*\"leftnum\":0}", (string)play.UserInfo["NetWorkPlayerTags"]["REQ_RESOURCE_LEVEL_INFO"]);
            play.Do("click " + Result + "/HudLevelResourceResult/CloseBtn", "wait 2");
            Assert.Contains("今日次数已用完", play.Do("show " + Exp));
            play.Do("click " + Exp + "/YiJianBtn", "wait 0.2");
            Assert.Contains("今日次数已用完", play.Do("show " + Tips));
        }
    }

    [Fact]
    public void SweepTakesStaminaAndGivesRewardsPerRunAndRefusesWithoutThreeStarsOrStamina()
    {
        string dir = Device(info =>
        {
            info["Stage"]["9"] = Stage(1, "0,1");
            info["TiLi"] = 40;
        });
        const string Map = Huds + "/HudLevelMap/Root/MapItemsRoot/";
        using (var play = Play.InTown(dir))
        {
            play.Do("click " + Town + "/MainBottomPanel/LevelMap", "wait 1", "click " + Map + "2(Clone)", "wait 1",
                "click " + Huds + "/HudLevelReady/LevelReadyBottomPanel/MopRoot", "wait 0.5");
            Assert.Contains("MoppingMultiplyLbl \"扫荡 [ffff00]5[-] 次\"", play.Do("show " + Mop + "BeginMoppingPanel"));
            var before = play.UserInfo;

            // once: 6 stamina, level 2's 120 silver and 70 exp
            play.Do("click " + Mop + "BeginMoppingPanel/MoppingMultiplyToggle", "click " + Mop + "BeginMoppingPanel/BeginBtn", "wait 2");
            string running = play.Do("show " + Mop + "MoppingRunningPanel");
            Assert.Contains("CountLbl \"第1次\"", running);
            Assert.DoesNotContain("第2次", running);
            var once = play.UserInfo;
            Assert.Equal(34, (int)once["TiLi"]);
            Assert.Equal((int)before["Silver"] + 120, (int)once["Silver"]);
            Assert.Equal((int)before["Exp"] + 70, (int)once["Exp"]);

            // five times: 30 stamina, 5 x the rewards, the level's pass count with them
            play.Do("click " + Mop + "MoppingRunningPanel/MoppingMultiplyToggle", "click " + Mop + "MoppingRunningPanel/ContinueBtn", "wait 6");
            Assert.Contains("CountLbl \"第5次\"", play.Do("show " + Mop + "MoppingRunningPanel"));
            var five = play.UserInfo;
            Assert.Equal(4, (int)five["TiLi"]);
            Assert.Equal((int)once["Silver"] + 600, (int)five["Silver"]);
            Assert.Equal(7, (int)five["Stage"]["2"]["PassCount"]);

            // without the stamina for five more, the stamina offer opens and nothing is taken
            play.Do("click " + Mop + "MoppingRunningPanel/ContinueBtn", "wait 0.5");
            Assert.Contains("LeftBtnLbl \"免费购买体力\"", play.Do("show " + Huds + "/HudBuyTips"));
            Assert.Equal(4, (int)play.UserInfo["TiLi"]);

            // a level won with two stars refuses the sweep
            play.Do("click " + Huds + "/HudBuyTips/Panel/CloseBtn", "click " + Mop + "CloseBtn", "wait 0.5",
                "click " + Huds + "/HudMain/NestCommonPanel/CloseBtn", "wait 1", "click " + Map + "9(Clone)", "wait 1",
                "click " + Huds + "/HudLevelReady/LevelReadyBottomPanel/MopRoot", "wait 0.2");
            Assert.Contains("关卡三星通关才能扫荡", play.Do("show " + Tips));
        }
    }

    [Fact]
    public void ItemSourceFinderListsTheDroppingLevelsAndJumpsToPreparationOrSweep()
    {
        // Elite 2001 won with three stars, 2002 passed: 2003 is the next; the weapon's first step wants 3 iron (401).
        string dir = Device(info =>
        {
            info["Stage"]["2001"] = Stage(0, "0,1,2");
            info["Stage"]["2002"] = Stage(1, "0");
        });
        const string Equip = Huds + "/HudEquip/";
        const string Row = Huds + "/HudGoodsGetPath/Panel/RightPanel/ScrollView/Grid/GoodsGetItem#";
        using (var play = Play.InTown(dir))
        {
            play.Do("click " + Town + "/MainBottomPanel/Equip", "wait 2", "click " + Equip + "EquipStepPanel/StepBtn", "wait 1");
            Assert.Contains("NameLbl \"精铁\"", play.Do("show " + Huds + "/HudGoodsGetPath/Panel/LeftPanel"));
            Assert.Contains("DescriptLbl \"侠客岛  第1关\"", play.Do("show " + Row + "0"));
            Assert.Contains("TitleLbl \"腊八粥会\"", play.Do("show " + Row + "1"));
            Assert.Contains("LockFlagObj \"未开启\"", play.Do("show " + Row + "2"));

            // a harmless mistake: the level after the next one
            play.Do("click " + Row + "2", "wait 0.2");
            Assert.Contains("关卡未开启", play.Do("show " + Tips));

            // the next level: its preparation, and back to the equipment
            play.Do("click " + Row + "1", "wait 1");
            Assert.Contains("LevelNameLbl \"腊八粥会\"", play.Do("show " + Huds + "/HudLevelReady/LevelReadyLeftPanel"));
            play.Do("click " + Huds + "/HudMain/NestCommonPanel/CloseBtn", "wait 1");
            Assert.Contains("HudEquip", play.Do("show " + Huds));

            // a level won with three stars: its sweep for the iron, which stops once there is enough
            play.Do("click " + Equip + "EquipStepPanel/StepBtn", "wait 1", "click " + Row + "0", "wait 0.5");
            Assert.Contains("还差3个", play.Do("show " + Mop + "BeginMoppingPanel/ItemNeedLbl"));
            play.Do("click " + Mop + "BeginMoppingPanel/BeginBtn", "wait 4");
            var info = play.UserInfo;
            int runs = (int)info["Stage"]["2001"]["PassCount"];
            Assert.InRange(runs, 1, 3);
            Assert.Equal(80 - 12 * runs, (int)info["TiLi"]);
            int iron = info["Bag"]["401"] == null ? 0 : (int)info["Bag"]["401"];
            Assert.True(iron >= 3 || runs == 3);
            Assert.Contains(iron >= 3 ? "已足够" : "还差", play.Do("show " + Mop + "MoppingRunningPanel/ItemNeedLbl"));
        }
    }
}
