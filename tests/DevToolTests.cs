using System;
using System.IO;
using System.Linq;
using Xunit;
using static Play;

/// <summary>The developer tools inside the game: the frame-rate label and the developers' panel of the single
/// fight with its skill, AI and plot editors, which save into the tables under the program's Resources/Data.</summary>
public class DevToolTests
{
    const string Panel = "UI Root/SingleGameGUIController";
    const string States = Panel + "/StateGUIController/StatesRoot";

    /// <summary>A developer switch (an environment variable the player reads) turned on while the test runs.</summary>
    sealed class Switch : IDisposable
    {
        readonly string _name;
        public Switch(string name) { _name = name; Environment.SetEnvironmentVariable(name, "1"); }
        public void Dispose() { Environment.SetEnvironmentVariable(_name, null); }
    }

    /// <summary>A new player's first fight: the single fight (SingleTest mode).</summary>
    static Play Fight()
    {
        var play = new Play();
        play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 4");
        Assert.StartsWith("scene Test\n", play.Do("show"));
        return play;
    }

    /// <summary>Runs the action and puts the table file the editors save into back as it was.</summary>
    static void KeepTable(string table, Action action)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", table + ".csv");
        byte[] before = File.ReadAllBytes(path);
        try { action(); }
        finally { File.WriteAllBytes(path, before); }
    }

    static string Row(string table, string id)
    {
        return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", table + ".csv")).Single(l => l.StartsWith(id + ","));
    }

    [Fact]
    public void DeveloperSwitchesStayOffUntilTheirVariableTurnsThemOn()
    {
        using (var play = Fight())
        {
            string all = play.Do("show");
            Assert.DoesNotContain("ShowFPS", all);
            Assert.DoesNotContain("SingleGameGUIController", all);
        }
        using (new Switch("GAME_SHOW_FPS"))
        using (var play = Fight())
        {
            // ShowFPS keeps itself across the scenes and writes the measured rate into its label in OnGUI.
            Assert.Matches("ShowFPS\\(Clone\\) \"[0-9.]+\"", play.Do("show"));
        }
    }

    [Fact]
    public void SkillEditorFiresEditsSavesAndResetsASkill()
    {
        KeepTable("SkillData", () =>
        {
            using (new Switch("GAME_DEV_TOOLS"))
            using (var play = Fight())
            {
                play.Do("click " + Panel + "/Buttons/ShowSkill", "wait 0.1");
                string buttons = play.Do("show " + Panel + "/SkillGUIController");
                Assert.Contains("gui button: 玉女剑法", buttons);
                Assert.Contains("gui button: 保存数据", buttons);

                // Picking a skill fires it and opens its data window.
                string window = play.Do("gui 玉女剑法", "wait 0.1", "show " + Panel + "/SkillGUIController");
                Assert.Contains("gui label: 冷却时间（储备点数）\ngui field: 8\n", window);

                play.Do("gui 冷却时间（储备点数） = 3", "wait 0.1", "gui 保存数据", "wait 0.1");
                Assert.StartsWith("1022,玉女剑法,两剑连刺,,2,0,3,0,", Row("SkillData", "1022"));

                // The reset reloads the fight and the tables: the saved value is what the skill holds now.
                play.Do("gui 重置数据", "wait 3");
                Assert.Contains("ShowSkill \"显示技能面板\"", play.Do("show " + Panel));
                play.Do("click " + Panel + "/Buttons/ShowSkill", "wait 0.1", "gui 玉女剑法", "wait 0.1");
                Assert.Contains("gui label: 冷却时间（储备点数）\ngui field: 3\n", play.Do("show " + Panel));
            }
        });
    }

    [Fact]
    public void AiEditorShowsAnEnemysStatesAndSavesAnEditedParameter()
    {
        KeepTable("AIStateData", () =>
        {
            using (new Switch("GAME_DEV_TOOLS"))
            using (var play = Fight())
            {
                // The enemy menu lists the characters; 山贼 (the 7th) is made beside the hero with user id hero + 100.
                play.Do("click " + Panel + "/Buttons/CreateEnemy", "wait 0.1");
                Assert.Contains("Title \"创建敌人\"", play.Do("show " + Panel + "/StateNGUIMenu"));
                play.Do("click " + Panel + "/StateNGUIMenu/Root/StateGUIButton(Clone)#6", "wait 0.5");
                // 杨过 (the first) has no enemy entry of his own: he is made with the entry his data holds.
                play.Do("click " + Panel + "/Buttons/CreateEnemy", "wait 0.1", "click " + Panel + "/StateNGUIMenu/Root/StateGUIButton(Clone)#0", "wait 0.5");
                Assert.DoesNotContain("StateNGUIMenu", play.Do("show " + Panel));
                Assert.DoesNotContain("Exception", play.Errors);

                // A wrong id is refused with a tip.
                play.Do("type " + Panel + "/Buttons/AIInput 99", "click " + Panel + "/Buttons/ShowAI", "wait 0.1");
                Assert.Contains("请填写正确,用户ID_角色ID", play.Do("show " + Tips));

                play.Do("type " + Panel + "/Buttons/AIInput 99_201", "click " + Panel + "/Buttons/ShowAI", "wait 0.2");
                string editor = play.Do("show " + Panel + "/StateGUIController");
                Assert.Contains("CurAIInfo \"当前AI信息: AIId:[ff0000]1[-] 描述:[00ff00]空[-]\"", editor);
                Assert.Contains("Title \"行为_等待\"", editor);
                Assert.Contains("Title \"条件_无\"", editor);

                play.Do("type " + States + "/StateGUIItem(Clone)#3/Content/InputField(Clone)#1 3", "wait 0.1",
                    "click " + Panel + "/StateGUIController/Buttons/SaveAI", "wait 0.2");
                Assert.Contains("保存成功\tAIId:1\t描述:空", play.Do("show " + Tips));
                Assert.StartsWith("103,1,1,0.8;3,105,", Row("AIStateData", "103"));
            }
        });
    }

    [Fact]
    public void PlotEditorOpensAPlotAndSavesItsEditedEvents()
    {
        KeepTable("PlotDirectorData", () =>
        {
            using (new Switch("GAME_DEV_TOOLS"))
            using (var play = Fight())
            {
                play.Do("click " + Panel + "/Buttons/OpenPlot", "wait 0.2", "click " + Panel + "/PlotDirectorEditController/SelectPlot", "wait 0.1",
                    "click " + Panel + "/StateNGUIMenu/Root/StateGUIButton(Clone)", "wait 0.2");
                string editor = play.Do("show " + Panel + "/PlotDirectorEditController");
                Assert.Contains("CurInfo \"剧情Id:300001      风陵渡-过关\"", editor);
                Assert.Contains("Title \"行为_喊话泡泡\"", editor);

                play.Do("type " + Panel + "/PlotDirectorEditController/StateRoot/StateGUIItem(Clone)#1/Content/InputField(Clone)#1 2.5", "wait 0.1",
                    "type " + Panel + "/PlotDirectorEditController/StateRoot/StateGUIItem(Clone)/Content/InputField(Clone) 山贼已除;风陵渡总算太平了。", "wait 0.1",
                    "click " + Panel + "/PlotDirectorEditController/SavePlot", "wait 0.2");
                Assert.Contains("保存成功\t剧情Id:300001\t描述:风陵渡-过关", play.Do("show " + Tips));
                Assert.Equal("3000012,300001,风陵渡-过关,0,0,1,1.5;2.5,0", Row("PlotDirectorData", "3000012"));
                // A ';' in the talk text is saved full-width, so the later fields keep their places.
                Assert.Equal("3000011,300001,风陵渡-过关,0,0,9,山贼已除；风陵渡总算太平了。;False;2;False;1;,0", Row("PlotDirectorData", "3000011"));
            }
        });
    }
}
