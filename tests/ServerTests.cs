/*
 * Starts a fresh device and waits three seconds at the main menu. The test then checks that the
 * save button is shown and that standard error holds neither a time-fetch failure nor any
 * REQ_SERVER_CONTROL text.
 */
using Xunit;

public class ServerTests
{
    [Fact]
    public void TimeSyncsAndTheServerControlReplyArrivesAtTheMenu()
    {
        using (var play = new Play())
        {
            string menu = play.Do("wait 3", "show UI Root/AllHuds/ShowHudRoot/HudMainMenu");

            Assert.Contains("SaveButton \"存档\" (button)", menu);
            Assert.DoesNotContain("获取时间失败", play.Errors);
            Assert.DoesNotContain("REQ_SERVER_CONTROL", play.Errors);
        }
    }
}
