/*
 * Drives the game through a Play session with text commands ("click", "type", "wait", "show") and
 * checks the text that "show" returns, the saved prefs and the server.json file kept in the
 * session's data folder. The helpers at the end turn that text into values: Tip runs commands and
 * reads the tip label, Register accepts the offered name and reads the account back, and Server
 * parses the users out of server.json. To act as a second device, ServerOf copies server.json into
 * a fresh folder and WithDevice sets GAME_DEVICE_ID while its action runs, then clears it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using static Play;

/// <summary>Server choice, registration and names, account login, password, cloud save and settings.</summary>
public class AccountTests
{
    /// <summary>
    /// Paths are built on Huds from the statically imported Play, so a changed hud layout only
    /// needs these prefixes edited.
    /// </summary>
    const string Name = Huds + "/HudCreateName";
    const string Set = Huds + "/HudSystemSetting/ParentRoot";
    const string Account = Set + "/SecondPanels/AccountManagePanel/MainPanel";
    const string Gift = Set + "/SecondPanels/DuiHuanLiBaoPanel";

    [Fact]
    public void PickingAServerChangesTheMenuLabelAndTheSavedChoice()
    {
        using (var play = new Play())
        {
            play.Do("wait 3", "click " + Menu + "/DefaultServer", "wait 1");
            string list = play.Do("show " + Huds + "/HudServerList/ScrollView/Grid");
            // Counting the row buttons, rather than finding two names, also catches a row that
            // appears twice.
            Assert.Equal(2, Regex.Matches(list, "PanelServerState \\(button\\)").Count);
            Assert.Contains("ServerNameLbl \"一区 华山(测试服)\"", list);
            Assert.Contains("ServerNameLbl \"一区 华山(正式服)\"", list);

            // The "#1" suffix picks a sibling by index; here it is the official server, as the
            // label check on the next line shows.
            play.Do("click " + Huds + "/HudServerList/ScrollView/Grid/PanelServerState#1", "wait 1");
            Assert.Contains("servername \"一区 华山(正式服)\"", play.Do("show " + Menu + "/DefaultServer"));
            // The choice is saved as JSON inside a string value, which is why the quotes in the
            // expected text are escaped.
            Assert.Contains("\\\"type\\\":1", play.Prefs);
            // The start button gives way to the login button once the list was opened.
            Assert.Contains("LoginButton \"登录游戏\" (button)", play.Do("show " + Menu));

            // Reopened, the list takes its rows back from the pool: still one row per server.
            play.Do("click " + Menu + "/DefaultServer", "wait 1");
            // The list is opened a second time, so any row that was not returned to the pool would
            // show up here as a third match.
            Assert.Equal(2, Regex.Matches(play.Do("show " + Huds + "/HudServerList/ScrollView/Grid"), "PanelServerState \\(button\\)").Count);
        }
    }

    [Fact]
    public void ANetworkedFeatureAsksForANameAndRefusedNamesGetTheirMessage()
    {
        // These are declared outside the first session because the second device needs the same
        // server data and the taken name.
        string dir, name;
        using (var play = Play.InTown(Play.Device(1)))
        {
            dir = play.DataDir;
            play.Do("click " + Top + "/HeadBtn", "wait 2");
            string hud = play.Do("show " + Name);
            Assert.Contains("NameLbl \"华   山\"", hud);
            Assert.Contains("SelectObj", hud);

            // Each refusal has its own message; a name with a colon gets the generic message
            // followed by " :".
            Assert.Equal("请输入昵称", Tip(play, "type " + Name + "/NickNameInput", "click " + Name + "/OkBtn"));
            Assert.Equal("含有非法字符", Tip(play, "type " + Name + "/NickNameInput 李☃", "click " + Name + "/OkBtn"));
            Assert.Equal("含有非法字符 :", Tip(play, "type " + Name + "/NickNameInput 李:", "click " + Name + "/OkBtn"));

            play.Do("click " + Name + "/RandomBtn", "wait 1");
            // The random name is read from the field's "[input: ...]" text, since the field has no
            // label.
            name = Input(play.Do("show " + Name + "/NickNameInput"));
            Assert.NotEqual("", name);
            play.Do("click " + Name + "/OkBtn", "wait 2");
            string done = play.Do("show " + Huds + "/HudRegistComplete");
            // The first user in server.json is the one this session just registered.
            User user = Server(dir).First();
            Assert.Equal(name, (string)user.Json["Name"]);
            Assert.Contains("IdLbl \"" + user.Json["Uid"] + "\"", done);
            Assert.Contains("NicknameLbl \"" + name + "\"", done);
            Assert.Contains("PasswordLbl \"" + user.Json["Key"] + "\"", done);
            Assert.DoesNotContain("HudCreateName", play.Do("show " + Huds));
            // The profile went up to the server right after naming.
            Assert.Equal(name, MemoryTools.jiema((string)user.Save["UserInfo"]["Name"]));
        }

        // A second device on the same server cannot take that name.
        WithDevice("device-0002", () =>
        {
            // ServerOf gives a new folder with a copy of the server data, and WithDevice makes the
            // id differ, so only the name clash stops this registration.
            using (var play = Play.InTown(Play.Device(1, dir: ServerOf(dir))))
            {
                play.Do("click " + Top + "/HeadBtn", "wait 2");
                Assert.Equal("该昵称已存在", Tip(play, "type " + Name + "/NickNameInput " + name, "click " + Name + "/OkBtn", "wait 1"));
                Assert.Contains("HudCreateName", play.Do("show " + Huds));
            }
        });
    }

    [Fact]
    public void AccountLoginBringsTheSavedProfileToAnotherDeviceAndTheOldOneIsAskedToLogIn()
    {
        string dirA, name, uid, key;
        using (var play = Play.InTown(Play.Device(1)))
        {
            dirA = play.DataDir;
            Register(play, out uid, out name, out key);
        }

        // Device B starts with no profile of its own, only the server data that device A left.
        string dirB = ServerOf(dirA);
        WithDevice("device-0002", () =>
        {
            using (var play = new Play(dirB))
            {
                play.Do("wait 3", "click " + Menu + "/SaveButton", "wait 1");
                string login = Huds + "/HudLogin";
                // A wrong password on name login gets the generic wrong-name-or-password tip and
                // leaves the login hud open.
                Assert.Equal("用户名或密码错误", Tip(play, "type " + login + "/NickNameInput " + name, "type " + login + "/PasswordInput wrong1", "click " + login + "/OkBtn", "wait 1"));

                // Switches the hud to id login, where the uid and key from registration are typed.
                play.Do("click " + login + "/UseIdLoginBtn");
                Assert.Equal("欢迎你回来，" + name, Tip(play, "type " + login + "/IdInput " + uid, "type " + login + "/PasswordInput " + key, "click " + login + "/OkBtn", "wait 1"));
                Assert.DoesNotContain("HudLogin", play.Do("show " + Huds));

                // The restored profile has stage 1 passed: the start leads to the town, with the account's name.
                play.Do("click " + Menu + "/StartGame/PlayButton", "wait 6");
                Assert.Contains("PlayerName \"" + name + "\"", play.Do("show " + Top));
            }
        });

        // The first device learns on its way to the town that the account moved, goes back to the menu and is offered the login.
        File.Copy(Path.Combine(dirB, "server", "server.json"), Path.Combine(dirA, "server", "server.json"), true);
        // Device A now reads the server data as B left it, so A's own session is no longer the
        // account's current one.
        using (var play = new Play(dirA))
        {
            // The doubled backslash matches a literal backslash-n, which is how "show" writes a
            // newline inside a label.
            string moved = "您的账号已经在另外一台\\n设备登录,请重新登录";
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6");
            Assert.Contains(moved, play.Do("show " + Huds + "/HudDialog"));
            play.Do("click " + Huds + "/HudDialog/Panel/BtnRoot/OkBtn", "wait 4");
            // "show" with no path starts with the scene line, so this confirms the dialog's button
            // sent A back to the main menu.
            Assert.StartsWith("scene MainMenu\n", play.Do("show"));

            // On a second try the dialog appears again, and confirming it opens the login hud with
            // the account name already filled in.
            play.Do("click " + Menu + "/StartGame/PlayButton", "wait 1");
            Assert.Contains(moved, play.Do("show " + Huds + "/HudDialog"));
            play.Do("click " + Huds + "/HudDialog/Panel/BtnRoot/OkBtn", "wait 1");
            Assert.Contains("NickNameInput [input: " + name + "]", play.Do("show " + Huds + "/HudLogin"));
        }
    }

    [Fact]
    public void ChangingThePasswordChecksItAndChangesTheAccountKey()
    {
        using (var play = Play.InTown(Play.Device(1)))
        {
            string uid, name, key;
            // close is false so HudRegistComplete stays open and its change-password button can be
            // clicked.
            Register(play, out uid, out name, out key, close: false);
            play.Do("click " + Huds + "/HudRegistComplete/ChangePasswordBtn", "wait 1");
            string hud = Huds + "/HudChangePassword";
            // Types both password fields, submits, and returns the tip that the attempt raised.
            Func<string, string, string> change = (a, b) => Tip(play, "type " + hud + "/NewPasswordInput " + a, "type " + hud + "/CheckPasswordInput " + b, "click " + hud + "/ChangeBtn", "wait 1");

            // Five characters are refused as too short and thirteen as too long, while the six-
            // and eight-character passwords below pass the length check.
            Assert.Equal("密码过短,请重新输入", change("abc12", "abc12"));
            Assert.Equal("密码过长,请重新输入", change("abcdefghij123", "abcdefghij123"));
            Assert.Equal("密码不一致,请重新输入", change("abc123", "abc124"));
            Assert.Equal("包含非法字符,只能输入英文字母或者数字", change("abc:123", "abc:123"));
            // After all the refusals the server still holds the key from registration.
            Assert.Equal(key, (string)Server(play.DataDir).First().Json["Key"]);

            Assert.Equal("修改成功", change("newpass1", "newpass1"));
            Assert.Equal("newpass1", (string)Server(play.DataDir).First().Json["Key"]);
            Assert.DoesNotContain("HudChangePassword", play.Do("show " + Huds));
            // The new key is also written to the local profile as ReqKey.
            Assert.Contains("\"ReqKey\":\"newpass1\"", Play.Profile(play.DataDir).ToString(Newtonsoft.Json.Formatting.None));
        }
    }

    [Fact]
    public void CloudSaveWaitsOutItsCooldownThenUploadsAndLoadsByKey()
    {
        using (var play = Play.InTown(Play.Device(1)))
        {
            string uid, name, key;
            Register(play, out uid, out name, out key);
            play.Do("click " + Top + "/SettingBtn", "wait 1", "click " + Set + "/MainPanel/AccountBtn", "wait 1");
            string panel = play.Do("show " + Account);
            Assert.Contains("IDLbl \"" + uid + "\"", panel);
            Assert.Contains("KeyLbl \"" + key + "\"", panel);

            // Registration uploaded just now: a manual save must wait.
            Assert.Matches("^操作次数过多,请([1-9]|1[0-5])秒后再试$", Tip(play, "click " + Account + "/SaveBtn"));

            // Sixteen seconds is longer than the 15-second limit the cooldown tip may show, and
            // the gift code's gold gives the upload something to check.
            play.Do("wait 16", "click " + Set + "/SecondPanels/BackBtn", "click " + Set + "/MainPanel/GiftCodeBtn");
            Tip(play, "type " + Gift + "/CDKeyInput WELCOME", "click " + Gift + "/PickBtn", "wait 1");
            play.Do("click " + Set + "/SecondPanels/BackBtn", "click " + Set + "/MainPanel/AccountBtn", "click " + Account + "/SaveBtn", "wait 1");
            Assert.Equal(200, (int)Server(play.DataDir).First().Save["UserInfo"]["Gold"]);

            // Loading takes the uploaded save by account key and puts the same gold back into the
            // profile.
            Assert.Equal("读取存档成功", Tip(play, "click " + Account + "/LoadBtn", "wait 1"));
            Assert.Equal(200, (int)play.UserInfo["Gold"]);
        }
    }

    [Fact]
    public void SettingsKeepTheSwitchesAndAGiftCodeGivesItsItemsOnce()
    {
        string dir;
        using (var play = Play.InTown(Play.Device(1)))
        {
            dir = play.DataDir;
            string uid, name, key;
            Register(play, out uid, out name, out key);
            play.Do("click " + Top + "/SettingBtn", "wait 1");
            Assert.Contains("ON \"音乐 开\"", play.Do("show " + Set + "/MainPanel/MusicBtn"));
            play.Do("click " + Set + "/MainPanel/MusicBtn", "click " + Set + "/MainPanel/SoundBtn");

            play.Do("click " + Set + "/MainPanel/GiftCodeBtn", "wait 0.5");
            Assert.Equal("兑换成功", Tip(play, "type " + Gift + "/CDKeyInput welcome", "click " + Gift + "/PickBtn", "wait 1"));
            string top = play.Do("show " + Top);
            Assert.Contains("GoldNum \"200\"", top);
            Assert.Contains("SilverNum \"7000\"", top);
            // The code was redeemed in lower case, yet the upper-case form is refused as already
            // used, so codes match regardless of case; the gold stays at 200.
            Assert.Equal("少侠,您已经兑换过了噢!", Tip(play, "type " + Gift + "/CDKeyInput WELCOME", "click " + Gift + "/PickBtn", "wait 1"));
            Assert.Equal("兑换码不存在", Tip(play, "type " + Gift + "/CDKeyInput NOSUCHCODE", "click " + Gift + "/PickBtn", "wait 1"));
            Assert.Contains("GoldNum \"200\"", play.Do("show " + Top));

            play.Do("click " + Set + "/SecondPanels/BackBtn", "click " + Set + "/MainPanel/ContactBtn");
            Assert.Contains("QQPanel", play.Do("show " + Set + "/SecondPanels/ContactUsPanel"));
            play.Do("click " + Set + "/SecondPanels/BackBtn", "click " + Set + "/MainPanel/NoticeBtn", "wait 1");
            string huds = play.Do("show " + Huds);
            Assert.Contains("HudGongGao", huds);
            Assert.DoesNotContain("HudSystemSetting", huds);
        }

        // A new session on the same folder shows whether the switches that were turned off were
        // kept.
        using (var play = Play.InTown(dir))
        {
            play.Do("click " + Top + "/SettingBtn", "wait 1");
            string main = play.Do("show " + Set + "/MainPanel");
            Assert.Contains("OFF \"音乐 关\"", main);
            Assert.Contains("OFF \"音效 关\"", main);
            // The check covers every switch on the panel, not only the two that were clicked.
            Assert.DoesNotContain("ON \"", main);
        }
    }

    // ---- helpers ----

    static void WithDevice(string device, Action run)
    {
        // The variable is set for the whole process, so finally clears it even when an assertion
        // fails, and later tests run as the default device again.
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", device);
        try { run(); }
        finally { Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null); }
    }

    /// <summary>Names the player through the town's player-info button with the offered name; reads the account from HudRegistComplete.</summary>
    static void Register(Play play, out string uid, out string name, out string key, bool close = true)
    {
        // Clicking OK without typing accepts the name the hud offers.
        play.Do("click " + Top + "/HeadBtn", "wait 2", "click " + Name + "/OkBtn", "wait 2");
        string done = play.Do("show " + Huds + "/HudRegistComplete");
        uid = Label(done, "IdLbl");
        name = Label(done, "NicknameLbl");
        key = Label(done, "PasswordLbl");
        if (close)
        {
            play.Do("click " + Huds + "/HudRegistComplete/OkBtn", "wait 1");
        }
    }

    /// <summary>Runs the commands and returns the tip they raised.</summary>
    static string Tip(Play play, params string[] commands)
    {
        play.Do(commands);
        // The tip is read after the commands have run, so a tip left from an earlier step can be
        // returned if these commands raise none.
        return Label(play.Do("show " + Huds + "/HudTips"), "m_tipslabel");
    }

    static string Label(string shown, string name)
    {
        // Returns the quoted text that follows the name; when there is no match the group is empty
        // and the result is "".
        return Regex.Match(shown, "\\b" + name + " \"([^\"]*)\"").Groups[1].Value;
    }

    static string Input(string shown)
    {
        // Returns "" when the text has no input field.
        return Regex.Match(shown, "\\[input: ([^\\]]*)\\]").Groups[1].Value;
    }

    /// <summary>A new device's folder holding the same server data (the server is shared, the device is not).</summary>
    static string ServerOf(string dir)
    {
        // A random folder name keeps copies from different tests apart.
        string other = Path.Combine(Path.GetTempPath(), "wuxia-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(other, "server"));
        File.Copy(Path.Combine(dir, "server", "server.json"), Path.Combine(other, "server", "server.json"));
        return other;
    }

    sealed class User
    {
        public JObject Json;
        public JObject Save;
    }

    static User[] Server(string dir)
    {
        var data = JObject.Parse(File.ReadAllText(Path.Combine(dir, "server", "server.json")));
        // Save is kept as a JSON string inside each user; it is parsed when present and left null
        // otherwise.
        return data["Users"].Select(u => new User { Json = (JObject)u, Save = u["Save"].Type == JTokenType.String ? JObject.Parse((string)u["Save"]) : null }).ToArray();
    }
}
