/// <summary>
/// An on/off switch sent by the server (RecServerControl.SwitchControl). For the CardName switch,
/// Close means the alternative "NoIp" names and comments are shown.
/// </summary>
public enum ControlState
{
    Close = 0,
    Open = 1
}
