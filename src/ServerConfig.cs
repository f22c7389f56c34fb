/// <summary>
/// Server-side switch values. SwitchControl.CardName equal to IOS (0) is the review build: names
/// and comments without the licensed ones (NameNoIp, CommentNoIp).
/// </summary>
public class ServerConfig
{
    public enum ServerConfigControlType
    {
        IOS = 0
    }
}
