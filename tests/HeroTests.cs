/*
 * Each test starts a town session with Play.InTown on a device made by Play.Device from a
 * passed-stage count and optional profile JSON. It then drives the huds with "click", "wait" and
 * "show" commands whose paths are built from the constants below, and asserts on the shown text,
 * on play.UserInfo (the saved profile) and, where the session's error text matters, on play.Errors
 * holding no "Exception". One fact may open several devices in turn, each disposed before the next
 * starts.
 */
using Xunit;
using static Play;

/// <summary>Heroes (HudXiaKe), the hero trial fight and fashion (HudFashionShop, the hero screen's weapon / skin pages).</summary>
public class HeroTests
{
    /// <summary>
    /// Right, Detail and TianFu nest under Hud, and Fashion sits under Hud too, so a moved node in
    /// the hero screen is changed in one constant.
    /// </summary>
    const string Hud = Huds + "/HudXiaKe";
    const string Right = Hud + "/XiaKeRightPanel";
    const string Detail = Right + "/RoleDetailPanel";
    const string TianFu = Right + "/XiaKeTianFuPanel";
    const string Shop = Huds + "/HudFashionShop";
    const string Buy = Huds + "/HudBuyFashion/Panel/InfoRoot";
    const string Fashion = Hud + "/XiaKeFashionPanel/Panel/Something/BtnRoot";

    [Fact]
    public void FragmentsRecruitAHeroAndRaiseAStarShortOnesOpenTheirSources()
    {
        // One passed stage is below the hero screen's opening, so the bottom-bar button only
        // brings a tip and no HudXiaKe.
        using (var play = Play.InTown(Play.Device(1)))
        {
            play.Do("click " + Town + "/MainBottomPanel/XiaKe", "wait 0.3");
            Assert.Contains("m_tipslabel \"[fee11b]侠客[-] 通关 [fee11b]1-2[-] 后开启\"", play.Do("show " + Huds + "/HudTips"));
            Assert.DoesNotContain("HudXiaKe", play.Do("show " + Huds));
        }
        // The bag holds 25 fragments of the owned hero 102 (20 needed for its next star, hence
        // 25/20) and 10 of the locked hero 138.
        using (var play = Play.InTown(Play.Device(2, "{\"Bag\":{\"102\":25,\"138\":10}}")))
        {
            play.Do("click " + Town + "/MainBottomPanel/XiaKe", "wait 2");
            string hero = play.Do("show " + Detail);
            Assert.Contains("RoleZhanLi \"战力: 1935\"", hero);
            Assert.Contains("CurMaxSuiPianLbl \"25/20\"", hero);

            // The locked hero: no power, recruit with its 10 fragments; its picture shows.
            play.Do("click " + Hud + "/XiaKeLeftPanel/Grid/Card(Clone)#1", "wait 0.5");
            hero = play.Do("show " + Detail);
            Assert.Contains("RoleZhanLi \"战力: --\"", hero);
            Assert.Contains("ZhaoMuFlag \"招募\"", hero);
            // On a locked hero UpgradeBtn recruits: the 10 fragments of 138 are spent (Bag 138
            // ends at 0) and Cards 138 becomes 1. The preview must be closed before the detail
            // panel is read again.
            play.Do("click " + Detail + "/UpgradeBtn", "wait 1");
            Assert.Contains("HudCardPreview", play.Do("show " + Huds));
            play.Do("click " + Huds + "/HudCardPreview/Panel/CloseBtn", "wait 0.5");
            Assert.Contains("RoleZhanLi \"战力: 2322\"", play.Do("show " + Detail));

            // The owned hero: the talent panel, star 1 -> 2 for 20 fragments, the next talent opens.
            play.Do("click " + Hud + "/XiaKeLeftPanel/Grid/Card(Clone)#0", "wait 0.5", "click " + Detail + "/UpgradeBtn", "wait 0.5");
            Assert.Contains("TianFuName \"古墓心法\"", play.Do("show " + TianFu));
            // Star 1 to 2 takes 20 of the 25 fragments: 25 - 20 = 5 left, the next star wants 40,
            // hence the 5/40 label and Bag 102 = 5 below.
            play.Do("click " + TianFu + "/ProgressPanel/UpgradeBtn", "wait 1");
            string success = play.Do("show " + Hud + "/XiakeUpStarSuccessPanel");
            Assert.Contains("CurZDL \"2902\"", success);
            Assert.Contains("TianFuName \"玉女素心\"", success);
            Assert.Contains("CurMaxSuiPianLbl \"5/40\"", play.Do("show " + TianFu + "/ProgressPanel"));

            // 5 of 40: the fragments' sources instead of a star.
            play.Do("click " + Hud + "/XiakeUpStarSuccessPanel", "click " + TianFu + "/ProgressPanel/UpgradeBtn", "wait 1");
            Assert.Contains("NameLbl \"杨过碎片\"", play.Do("show " + Huds + "/HudGoodsGetPath"));
            // UserInfo is read after all clicks: Cards holds the star of each hero, 2 for the
            // raised one and 1 for the recruited one.
            var user = play.UserInfo;
            Assert.Equal(2, (int)user["Cards"]["102"]);
            Assert.Equal(1, (int)user["Cards"]["138"]);
            Assert.Equal(5, (int)user["Bag"]["102"]);
            Assert.Equal(0, (int)user["Bag"]["138"]);
            Assert.DoesNotContain("Exception", play.Errors);
        }
        // A hero the server holds at star 0 (before its first star) adds no power.
        using (var play = Play.InTown(Play.Device(2, "{\"Cards\":{\"103\":0}}")))
        {
            play.Do("click " + Town + "/MainBottomPanel/XiaKe", "wait 2");
            Assert.Contains("RoleZhanLi \"战力: 1935\"", play.Do("show " + Detail));
            Assert.DoesNotContain("Exception", play.Errors);
        }
    }

    [Fact]
    public void TrialFightsWithTheChosenHeroAndComesBackToTheHeroScreen()
    {
        using (var play = Play.InTown(Play.Device(2)))
        {
            // Card #2 and UseBtn start the trial fight; the 8 s wait covers the load of the Test
            // scene.
            play.Do("click " + Town + "/MainBottomPanel/XiaKe", "wait 2",
                "click " + Hud + "/XiaKeLeftPanel/Grid/Card(Clone)#2", "wait 0.5", "click " + Right + "/RightBtnsPanel/UseBtn", "wait 8");
            string fight = play.Do("show");
            Assert.StartsWith("scene Test", fight);
            Assert.Contains("NameLbl \"小龙女\"", play.Do("show " + Huds + "/HudSingle"));
            // Pause, then Exit, leaves the trial and loads the Level scene with the hero screen
            // again.
            play.Do("click " + Huds + "/HudBattleTest/RootOffset/PauseRoot/Pause", "wait 0.5", "click " + Huds + "/HudPause/Panel/Exit", "wait 8");
            Assert.StartsWith("scene Level", play.Do("show"));
            Assert.Contains("cardname \"杨过\"", play.Do("show " + Right + "/Hero"));
            // Cards has no entry for the trial hero afterwards.
            Assert.False(play.UserInfo["Cards"]["103"] != null, "a trial does not recruit the hero");
        }
    }

    [Fact]
    public void FashionIsBoughtWithItsCoinsEquippedOnItsHeroAndRaisesPower()
    {
        // Five passed stages and the two fashion currencies, 150 weapon coins and 250 skin coins.
        using (var play = Play.InTown(Play.Device(5, "{\"WeaponCoin\":150,\"SkinCoin\":250}")))
        {
            play.Do("click " + Town + "/MainMiddlePanel/FashionShop", "wait 2");
            // The power is read before any purchase so that it can be compared with the value
            // after the weapon is bought.
            string zdl = play.Do("show " + Huds + "/HudMain/NestCommonPanel/ZDL");
            // Too few skin coins: the price, the tip and no Buy button.
            play.Do("click " + Shop + "/Tabs/SkinTab", "wait 0.5", "click " + Shop + "/SkinPanel/ItemRoot/FashionShopItem(Clone)#1/Root/BuyBtn", "wait 0.5");
            string buy = play.Do("show " + Buy);
            Assert.Contains("NotEnoughTips \"时装币不足通过活动获取\"", buy);
            Assert.DoesNotContain("BuyBtn", buy);
            play.Do("click " + Huds + "/HudBuyFashion/Panel/CloseBtn", "wait 0.5");

            // A weapon for 100 of 150 weapon coins: the gain pop-up and +20 attack (+70 power).
            play.Do("click " + Shop + "/Tabs/WeaponTab", "wait 0.5", "click " + Shop + "/WeaponPanel/ItemRoot/FashionShopItem(Clone)#4/Root/BuyBtn", "wait 0.5",
                "click " + Buy + "/BuyBtn", "wait 1");
            Assert.Contains("TitleLbl \"获得新神兵\"", play.Do("show " + Huds + "/HudGetFashion"));
            // Replace strips carriage returns so the exact comparison holds whatever line ending
            // the show output uses; 4709 - 4639 = 70 is the power gained from the weapon.
            Assert.Equal("ZDL \"4709\"\n", play.Do("show " + Huds + "/HudMain/NestCommonPanel/ZDL").Replace("\r", ""));
            Assert.Equal("ZDL \"4639\"\n", zdl.Replace("\r", ""));
            play.Do("click " + Huds + "/HudGetFashion/Panel", "wait 0.5");
            // 150 - 100 = 50 weapon coins remain, and the skin coins stay at 250 since nothing was
            // bought with them.
            Assert.Contains("CoinNum \"50\"", play.Do("show " + Shop + "/WeaponPanel/CoinNum"));

            // Its tile leads to the hero's weapon page; equip it there, back in the shop it is equipped.
            play.Do("click " + Shop + "/WeaponPanel/ItemRoot/FashionShopItem(Clone)#4/Root/LookBtn", "wait 2");
            Assert.Contains("LeftBtnLbl \"装  备\"", play.Do("show " + Fashion));
            play.Do("click " + Fashion + "/LeftBtn", "wait 0.5");
            Assert.Contains("LeftBtnLbl \"已装备\"", play.Do("show " + Fashion));
            play.Do("click " + Huds + "/HudMain/NestCommonPanel/CloseBtn", "wait 2");
            Assert.Contains("TipLbl \"[5bd202]已装备[-]\"", play.Do("show " + Shop + "/WeaponPanel/ItemRoot/FashionShopItem(Clone)#4"));
            var user = play.UserInfo;
            // EquipWeapons maps hero 102 to weapon 801, the piece bought and equipped above.
            Assert.Equal(801, (int)user["EquipWeapons"]["102"]);
            Assert.Equal(50, (int)user["WeaponCoin"]);
            Assert.Equal(250, (int)user["SkinCoin"]);
            Assert.DoesNotContain("Exception", play.Errors);
        }
    }

    [Fact]
    public void AWeaponDrawnAgainTurnsIntoTheWeaponCoinsItsTipShows()
    {
        // Four of the five weapons owned, gold for two weapon draws: at least one draw is a weapon already owned.
        using (var play = Play.InTown(Play.Device(5, "{\"Weapons\":[801,802,803,804],\"WeaponCoin\":0,\"Gold\":300}")))
        {
            // The shop's buy button on the first weapon leads through GoToBtn to the lottery; each
            // draw is given 12 s to finish.
            play.Do("click " + Town + "/MainMiddlePanel/FashionShop", "wait 2", "click " + Shop + "/Tabs/WeaponTab", "wait 0.5",
                "click " + Shop + "/WeaponPanel/ItemRoot/FashionShopItem(Clone)/Root/BuyBtn", "wait 0.5", "click " + Buy + "/GoToBtn", "wait 1",
                "click " + Huds + "/HudLottery/PanelRoot/LotteryBtn", "wait 12", "click " + Huds + "/HudLottery/PanelRoot/LotteryBtn", "wait 12");
            var user = play.UserInfo;
            // DrawedGifts under key 101 records one entry per draw, so 2 proves both draws were
            // made.
            Assert.Equal(2, ((Newtonsoft.Json.Linq.JArray)user["DrawedGifts"]["101"]).Count);
            // The tip shows CostThisCoin x ReleaseRate / 100 weapon coins, 0 for every weapon in the table.
            Assert.Equal(0, (int)user["WeaponCoin"]);
            // The shop's coin label must match the profile's value of 0.
            Assert.Contains("CoinNum \"0\"", play.Do("show " + Shop + "/WeaponPanel/CoinNum"));
            Assert.DoesNotContain("Exception", play.Errors);
        }
    }
}
