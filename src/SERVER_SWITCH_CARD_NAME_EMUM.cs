/// <summary>
/// Values of the server's CardName switch: 0 shows the alternative "NoIp" names.
/// </summary>
public enum SERVER_SWITCH_CARD_NAME_EMUM
{
    WithoutIp = 0
}
