using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static Play;

/// <summary>
/// Activities and task lists, mail, share and invite, on profiles that passed some adventure levels, worked
/// from the town's buttons at the scene's test clock.
/// </summary>
public class ActivityTests
{
    const string HuoDong = Huds + "/HudHuoDong";

    /// <summary>A device first started at Day1 whose profile has passed adventure levels 1..stages, changed by edit.</summary>
    static string Device(int stages, Action<JObject> edit = null)
    {
        return Play.AtServerTime(Day1, () => Play.Device(stages, edit));
    }

    static string Tip(Play play) { return play.Do("show " + Huds + "/HudTips"); }

    [Fact]
    public void DailyTaskFollowsTheDeedIsTakenOnceFillsTheBoxesAndResetsNextDay()
    {
        const string meiRi = HuoDong + "/MeiRi";
        const string equip = meiRi + "/DailyTaskPanel/ScrollView/Grid/DailyTaskItem(Clone)#1";
        const string box = meiRi + "/ActiveValuePanel/BoxRoot/BoxPref(Clone)";
        string dir = Device(9, info => { info["Exp"] = 1000; info["Silver"] = 5000; });
        using (var play = Play.InTown(dir, Day1))
        {
            play.Do("click " + Town + "/MainBottomPanel/HuoDong", "wait 1", "click " + HuoDong + "/Tabs/MeiRi", "wait 0.5");
            string task = play.Do("show " + equip);
            Assert.Contains("TitleLbl \"[623323]装备升级[cd280d]3[-]次[-]\"", task);
            Assert.Contains("ProgressLbl \"[5bd202]0/3[-]\"", task);
            // go to the task's hud, do it three times, come back: the task is ready
            play.Do("click " + equip + "/GoToFlag", "wait 1");
            for (int i = 0; i < 3; i++)
            {
                play.Do("click " + Huds + "/HudEquip/EquipUpgradePanel/UpgradeBtn", "wait 1");
            }
            // closing it goes back to the activities, which open on their featured tab
            play.Do("click " + Huds + "/HudMain/NestCommonPanel/CloseBtn", "wait 1", "click " + HuoDong + "/Tabs/MeiRi", "wait 0.5");
            task = play.Do("show " + equip);
            Assert.Contains("ProgressLbl \"[5bd202]3/3[-]\"", task);
            Assert.Contains("CanGetFlag", task);
            int silver = (int)play.UserInfo["Silver"];
            play.Do("click " + equip + "/CanGetFlag", "wait 1");
            Assert.Contains("FinishFlag \"已领取\"", play.Do("show " + equip));
            Assert.Equal(silver + 3000, (int)play.UserInfo["Silver"]);
            Assert.Equal(20, (int)play.UserInfo["ActiveValue"]);
            // a tap on the taken task gives nothing more
            play.Do("click " + equip, "wait 0.5");
            Assert.Equal(silver + 3000, (int)play.UserInfo["Silver"]);
            // the 20 box opens once; the 60 box only shows what it holds
            Assert.Contains("CurValueLbl \"20\"", play.Do("show " + meiRi + "/ActiveValuePanel"));
            play.Do("click " + box + "#0", "wait 1");
            Assert.Equal(silver + 8000, (int)play.UserInfo["Silver"]);
            Assert.Equal(new[] { 1 }, play.UserInfo["HasFinishBoxRewardIds"].Select(v => (int)v));
            play.Do("click " + box + "#1", "wait 0.5");
            Assert.Contains("NameLbl \"元宝\"", play.Do("show " + meiRi + "/ActiveValuePanel/AwardsPanel"));
            play.Do("click " + box + "#0", "wait 0.5");
            Assert.Equal(silver + 8000, (int)play.UserInfo["Silver"]);
        }
        using (var play = Play.InTown(dir, "2030-01-03 10:00:00"))
        {
            play.Do("click " + Town + "/MainBottomPanel/HuoDong", "wait 1", "click " + HuoDong + "/Tabs/MeiRi", "wait 0.5");
            Assert.Contains("ProgressLbl \"[5bd202]0/3[-]\"", play.Do("show " + equip));
            Assert.Contains("GoToFlag", play.Do("show " + equip));
            Assert.Contains("CurValueLbl \"0\"", play.Do("show " + meiRi + "/ActiveValuePanel"));
            Assert.Empty(play.UserInfo["HasFinishBoxRewardIds"]);
        }
    }

    [Fact]
    public void ActivityTabsShowTheirTasksAndEvents()
    {
        string dir = Device(9, info => { info["Exp"] = 1000; info["Gold"] = 30; });
        using (var play = Play.InTown(dir, Day1))
        {
            // something to take: the town's activity button and the tabs show it
            Assert.Contains("RedPointObj", play.Do("show " + Town + "/MainBottomPanel/HuoDong"));
            // the red envelope: one opened for 10 gold, the next (50) lacks gold and offers the shop
            play.Do("click " + Town + "/MainBottomPanel/HongBao", "wait 1");
            Assert.Contains("RedPointObj", play.Do("show " + HuoDong + "/Tabs/ZhaoCaiMao"));
            string cat = HuoDong + "/ZhaoCaiMao";
            Assert.Contains("CostGoldLbl \"10\"", play.Do("show " + cat));
            play.Do("click " + cat + "/OpenBtn", "wait 1");
            int gold = (int)play.UserInfo["Gold"];
            Assert.InRange(gold, 30 - 10 + 12, 30 - 10 + 20);
            Assert.Contains("RemindCountLbl \"2\"", play.Do("show " + cat));
            Assert.DoesNotContain("RedPointObj", play.Do("show " + HuoDong + "/Tabs/ZhaoCaiMao"));
            play.Do("click " + cat + "/OpenBtn", "wait 0.5");
            Assert.Contains("还需" + (50 - gold) + "金砖,是否前往购买?", play.Do("show " + Huds + "/HudDialog"));
            Assert.Equal(gold, (int)play.UserInfo["Gold"]);
            play.Do("click " + Huds + "/HudDialog/Panel/BtnRoot/CancleBtn", "wait 0.5");
            // routine tasks: the one dated the 2nd of the month is there today
            play.Do("click " + HuoDong + "/Tabs/RiChang", "wait 0.5");
            string riChang = play.Do("show " + HuoDong + "/RiChang");
            Assert.Contains("出战[cd280d]\"杨过\"[-]", riChang);
            Assert.Contains("情缘定情", riChang);
            // newbie tasks: level 5 is reached, the reward is taken
            play.Do("click " + HuoDong + "/Tabs/XinShou", "wait 0.5");
            string level = HuoDong + "/XinShou/DailyTaskPanel/ScrollView/Grid/DailyTaskItem(Clone)#0";
            Assert.Contains("ProgressLbl \"[5bd202]5/5[-]\"", play.Do("show " + level));
            Assert.Contains("RedPointObj", play.Do("show " + HuoDong + "/Tabs/XinShou"));
            play.Do("click " + level + "/CanGetFlag", "wait 1");
            Assert.Equal(gold + 50, (int)play.UserInfo["Gold"]);
            Assert.DoesNotContain("RedPointObj", play.Do("show " + HuoDong + "/Tabs/XinShou"));
            // top-up tiers from the server's event; the go-to opens the shop's top-up tab
            play.Do("click " + HuoDong + "/Tabs/ChongZhi", "wait 0.5");
            string chongZhi = play.Do("show " + HuoDong + "/ChongZhi");
            Assert.Contains("累计充值\\n[cd280d]6元", chongZhi);
            Assert.Contains("累计充值\\n[cd280d]30元", chongZhi);
            play.Do("click " + HuoDong + "/ChongZhi/DailyTaskPanel/ScrollView/Grid/DailyTaskItem(Clone)#0/GoToFlag", "wait 1");
            Assert.Contains("RmbCostLbl \"6元\"", play.Do("show " + Huds + "/HudShop/ChongZhiPanel"));
        }
        using (var play = Play.InTown(dir, "2030-01-03 10:00:00"))
        {
            play.Do("click " + Town + "/MainBottomPanel/HuoDong", "wait 1", "click " + HuoDong + "/Tabs/RiChang", "wait 0.5");
            Assert.DoesNotContain("情缘定情", play.Do("show " + HuoDong + "/RiChang"));
            // the single-tab event carries the top-up ranking
            play.Do("click " + HuoDong + "/Tabs/Single1", "wait 1");
            Assert.Contains("累充排行", play.Do("show " + HuoDong + "/Tabs/Single1"));
            string tuHao = play.Do("show " + HuoDong + "/SinglePic1");
            Assert.Contains("TimeTipLbl \"活动时间：1月1日~12月31日", tuHao);
            Assert.DoesNotContain("CircleObj", tuHao);
        }
    }

    [Fact]
    public void MailIsListedReadTakenOnceAndDeleted()
    {
        const string mail = Huds + "/HudMail";
        string dir = Device(1);
        using (var play = Play.InTown(dir, Day1))
        {
            // the mail button registers first; the server then keeps the welcome mails (the registration's own copy of
            // them, which may come last, leaves their attachments unread: the mail is opened again)
            play.Do("click " + Town + "/MainTopPanel/MailBtn", "wait 1", "click " + Huds + "/HudCreateName/OkBtn", "wait 3",
                "click " + mail + "/CloseBtn", "wait 1", "click " + Town + "/MainTopPanel/MailBtn", "wait 2");
            string list = play.Do("show " + mail + "/List");
            Assert.Contains("_Title \"欢迎少侠\"", list);
            Assert.Contains("_Title \"江湖告示\"", list);
            Assert.Contains("Count \"2\"", play.Do("show " + Town + "/MainTopPanel/MailBtn"));
            int gold = (int)play.UserInfo["Gold"], silver = (int)play.UserInfo["Silver"];
            play.Do("click " + mail + "/currMail/ReceiveBtn", "wait 1");
            Assert.Equal(gold + 100, (int)play.UserInfo["Gold"]);
            Assert.Equal(silver + 10000, (int)play.UserInfo["Silver"]);
            Assert.Contains("DelBtn", play.Do("show " + mail + "/currMail"));
            // taking again: nothing left to take
            play.Do("click " + mail + "/AcceptAllBtn", "wait 0.5");
            Assert.Contains("没有可领取的邮件", Tip(play));
            // reading the notice leaves no unread mail
            play.Do("click " + mail + "/List/mailRoot/MailItem#1", "wait 0.5");
            Assert.Contains("_Info \"七日登录", play.Do("show " + mail + "/currMail"));
            Assert.DoesNotContain("Count", play.Do("show " + Town + "/MainTopPanel/MailBtn"));
            // the server remembers the taking
            play.Do("click " + mail + "/CloseBtn", "wait 1", "click " + Town + "/MainTopPanel/MailBtn", "wait 2");
            Assert.DoesNotContain("ReceiveBtn", play.Do("show " + mail + "/currMail"));
            // deleting all takes the taken gift; the notice, unread on this list, is deleted from its own pane
            play.Do("click " + mail + "/DeleteAllBtn", "wait 2");
            Assert.DoesNotContain("欢迎少侠", play.Do("show " + mail));
            Assert.Contains("_Title \"江湖告示\"", play.Do("show " + mail + "/currMail"));
            play.Do("click " + mail + "/currMail/DelBtn", "wait 2");
            Assert.Contains("noMail \"暂无邮件\"", play.Do("show " + mail));
            Assert.Equal(gold + 100, (int)play.UserInfo["Gold"]);
        }
    }

    [Fact]
    public void InviteCodeGivesItsAwardOnceAndWrongCodesTheirMessage()
    {
        const string share = Huds + "/HudShare";
        const string input = share + "/InvitePanel/InputRoot";
        string dir = Device(9);
        // an old hand (20001) and a player who never shared (20002) on the same server
        string server = Path.Combine(dir, "server", "server.json");
        var state = JObject.Parse(File.ReadAllText(server));
        ((JArray)state["Users"]).Add(JObject.Parse("{\"Uid\":20001,\"Name\":\"老侠客\",\"Skilled\":true}"));
        ((JArray)state["Users"]).Add(JObject.Parse("{\"Uid\":20002,\"Name\":\"新侠客\",\"Skilled\":false}"));
        File.WriteAllText(server, state.ToString());
        using (var play = Play.InTown(dir, Day1))
        {
            play.Do("click " + Town + "/MainBottomPanel/Share", "wait 1", "click " + Huds + "/HudCreateName/OkBtn", "wait 3");
            string own = play.Do("show " + share + "/MyAccountID").Split('"')[1];
            Assert.Matches("^\\d+$", own);
            foreach (var wrong in new[] { new[] { own, "不可以输入自己的ID" }, new[] { "20002", "该玩家不是老玩家" }, new[] { "99999", "未找到该玩家" } })
            {
                play.Do("type " + input + "/InviteInput " + wrong[0], "click " + input + "/OkBtn", "wait 1");
                Assert.Contains(wrong[1], Tip(play));
            }
            int gold = (int)play.UserInfo["Gold"];
            play.Do("type " + input + "/InviteInput 20001", "click " + input + "/OkBtn", "wait 1");
            Assert.Contains("领取奖励成功", Tip(play));
            Assert.Equal(gold + 50, (int)play.UserInfo["Gold"]);
            Assert.Contains("TipRoot \"已领取邀请奖励\"", play.Do("show " + share + "/InvitePanel"));
            Assert.DoesNotContain("InputRoot", play.Do("show " + share + "/InvitePanel"));
            // sharing marks this player as an old hand whose code others may enter
            play.Do("click " + share + "/ShareTab", "wait 1");
            Assert.Contains("SharePanel", play.Do("show " + share));
        }
        var users = (JArray)JObject.Parse(File.ReadAllText(server))["Users"];
        Assert.Equal(1, (int)users.First(u => (int)u["Uid"] == 20001)["InviteCount"]);
        Assert.True((bool)users.First(u => (int)u["Uid"] != 20001 && (int)u["Uid"] != 20002)["Skilled"]);
    }
}
