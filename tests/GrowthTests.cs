using Xunit;
using static Play;

/// <summary>
/// Growth of the hero between fights: equipment level and step (HudEquip), martial arts learned, raised and
/// taken into the fight (HudWuXue). Each test starts a player whose saved profile has passed the first adventure levels
/// (the systems open at levels 3 and 4) with the given items, then works the hud from the town's bottom bar.
/// </summary>
public class GrowthTests
{
    const string Equip = Huds + "/HudEquip/";
    const string WuXue = Huds + "/HudWuXue/";

    [Fact]
    public void EquipmentLevelsUpWithSilverAndStepsUpWithMaterials()
    {
        // Level 5 (exp 1000); the weapon is one level under the cap, 5 iron for one step, 1400 silver after the level.
        string dir = Play.Device(4, "{\"Exp\":1000,\"Silver\":1800,\"Bag\":{\"401\":5},\"Equip\":{\"1000\":4,\"2000\":1,\"3000\":1,\"4000\":1,\"5000\":1,\"6000\":1}}");
        using (var play = Play.InTown(dir))
        {
            play.Do("click " + Town + "/MainBottomPanel/Equip", "wait 2");
            string panel = play.Do("show " + Equip + "EquipUpgradePanel");
            Assert.Contains("ItemLvValue \"4\"", panel);
            Assert.Contains("Attack \"40[FFFFFF] +5[-]\"", panel);
            Assert.Contains("UpgradeCostCoins \"400\"", panel);

            // Level 4 -> 5 for 400 silver: attack 20 + 1.0 x 25, the bottom total with it.
            play.Do("click " + Equip + "EquipUpgradePanel/UpgradeBtn", "wait 1");
            panel = play.Do("show " + Equip + "EquipUpgradePanel");
            Assert.Contains("ItemLvValue \"5\"", panel);
            Assert.Contains("Attack \"45[FFFFFF] +5[-]\"", panel);
            Assert.Contains("TotalAddAttack \"+71\"", play.Do("show " + Equip + "EquipBottomPanel"));

            // The cap: a piece may not pass the player's level.
            play.Do("click " + Equip + "EquipUpgradePanel/UpgradeBtn", "wait 0.2");
            Assert.Contains("\"装备等级不能大于玩家等级\"", play.Do("show " + Huds + "/HudTips"));

            // Step 0 -> 1 with 3 iron and 500 silver: the piece becomes id 1001 (+1) and keeps its level.
            play.Do("click " + Equip + "EquipStepPanel/StepBtn", "wait 2");
            Assert.Contains("StepValue \"+1\"", play.Do("show " + Equip + "EquipItemsGrid/EquipItem(Clone)#0"));
            Assert.Contains("EquipItemName \"[5bd202]青锋剑 +1[-]\"", play.Do("show " + Equip + "EquipUpgradePanel"));

            // The armour's step wants 3 iron, 2 are left: the item-source finder opens on iron.
            play.Do("click " + Equip + "EquipItemsGrid/EquipItem(Clone)#1", "click " + Equip + "EquipStepPanel/StepBtn", "wait 1");
            Assert.Contains("NameLbl \"精铁\"", play.Do("show " + Huds + "/HudGoodsGetPath"));
            play.Do("click " + Huds + "/HudGoodsGetPath/Panel/CloseBtn", "wait 1");

            // The weapon's next step costs 1500 silver, 900 are left: the silver offer opens instead.
            play.Do("click " + Equip + "EquipItemsGrid/EquipItem(Clone)#0", "click " + Equip + "EquipStepPanel/StepBtn", "wait 1");
            Assert.Contains("当前所需银两不足", play.Do("show " + Huds + "/HudBuyGoldOrSilver"));

            // A slot above the player's level only tells when it opens.
            play.Do("click " + Equip + "EquipItemsGrid/EquipItem(Clone)#4", "wait 0.2");
            Assert.Contains("\"10级解锁\"", play.Do("show " + Huds + "/HudTips"));

            var user = play.UserInfo;
            Assert.Equal(5, (int)user["Equip"]["1001"]);
            Assert.Null(user["Equip"]["1000"]);
            Assert.Equal(2, (int)user["Bag"]["401"]);
            Assert.Equal(900, (int)user["Silver"]);
        }
    }

    [Fact]
    public void MartialArtsAreLearnedRaisedAndTakenIntoTheFight()
    {
        string dir = Play.Device(4, "{\"Silver\":6000,\"Bag\":{\"701\":32,\"702\":3}}");
        using (var play = Play.InTown(dir))
        {
            play.Do("click " + Town + "/MainBottomPanel/WuXue", "wait 2");
            const string Middle = WuXue + "WuXueMiddlePanel/";
            const string Lock = Middle + "WuXueStepPanel/WuXueLockPanel/";
            string middle = play.Do("show " + Middle);
            Assert.Contains("CanStepFlag \"可学习\"", middle);
            Assert.Contains("StepCostSilverLbl \"1000\"", middle);

            // Learning takes 10 pages and 1000 silver, and the first art goes into the fight by itself.
            play.Do("click " + Lock + "StudyBtn", "wait 2");
            middle = play.Do("show " + Middle);
            Assert.Contains("CurLvLbl \"LV.1\"", middle);
            Assert.Contains("EquippedFlag \"已上阵\"", play.Do("show " + WuXue + "WuXueLeftPanel/ScrollView/WuXueItemsGrid/0"));

            // Level 1 -> 2 for 200 silver, then step 1 -> 2 for 20 pages and 3000 silver (cap 10 -> 20).
            play.Do("click " + Middle + "WuXueUpgradePanel/BtnRoot/UpgradeBtn", "wait 1");
            Assert.Contains("CurMaxLvLbl \"[ef1e02]2[-][623323]/10[-]\"", play.Do("show " + Middle + "WuXueUpgradePanel"));
            play.Do("click " + Middle + "UpgradeStepTabRoot", "click " + Middle + "WuXueStepPanel/BtnRoot/StepBtn", "wait 2");
            Assert.Contains("CurUpgradeLvLbl \"20 级\"", play.Do("show " + Middle + "WuXueStepPanel"));

            // The second art has 3 of 10 pages: it shows what it lacks, and learning leads to where pages come from.
            play.Do("click " + WuXue + "WuXueLeftPanel/ScrollView/WuXueItemsGrid/1", "wait 0.5");
            Assert.Contains("NoEnoughMaterialLbl \"残页不足，无法学习\"", play.Do("show " + Lock));
            play.Do("click " + Lock + "StudyBtn", "wait 1");
            Assert.Contains("NameLbl \"寒冰剑残页\"", play.Do("show " + Huds + "/HudGoodsGetPath"));
            play.Do("click " + Huds + "/HudGoodsGetPath/Panel/CloseBtn", "wait 1");

            // The fight's choice: a locked art is refused, the learned one is taken out and back in.
            const string Use = WuXue + "WuXueSettingPanel/SelectUseRoot/WuXueSelectUseItem(Clone)";
            play.Do("click " + WuXue + "SettingBtn", "wait 0.5", "click " + Use + "#2", "wait 0.2");
            Assert.Contains("\"绝学还未解锁\"", play.Do("show " + Huds + "/HudTips"));
            play.Do("click " + Use + "#0", "wait 0.5");
            Assert.Equal("[]", play.UserInfo["EquipedWuGong"].ToString(Newtonsoft.Json.Formatting.None));
            play.Do("click " + Use + "#0", "wait 0.5");
            Assert.Contains("IndexLbl \"1\"", play.Do("show " + Use + "#0"));

            var user = play.UserInfo;
            Assert.Equal("[102]", user["EquipedWuGong"].ToString(Newtonsoft.Json.Formatting.None));

            // The next fight: the martial-art button holds the chosen art (one flag for one art), strikes with it and goes.
            const string Button = Huds + "/HudBattleTest/RootOffset/Skills/WuGong";
            play.Do("click " + Huds + "/HudMain/NestCommonPanel/CloseBtn", "wait 1", "click " + Town + "/MainBottomPanel/LevelMap", "wait 2",
                "click " + Huds + "/HudLevelMap/Root/MapItemsRoot/5(Clone)", "wait 2",
                "click " + Huds + "/HudLevelReady/LevelReadyBottomPanel/GoBtn", "wait 20");
            string button = play.Do("show " + Button);
            Assert.Contains("Flag1", button);
            Assert.DoesNotContain("Flag2", button);
            play.Do("click " + Button, "wait 1");
            Assert.DoesNotContain("WuGong", play.Do("show " + Skills));
            Assert.Equal(2, (int)user["WuGong"]["102"]);
            Assert.Equal(2, (int)user["Bag"]["701"]);
            Assert.Equal(1800, (int)user["Silver"]);
        }
    }
}
