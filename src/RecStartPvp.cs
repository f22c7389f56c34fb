/// <summary>
/// Extends RecWebBase with one PvpServerInfo holding a session id, OpResult code and room IP.
/// </summary>
public class RecStartPvp : RecWebBase
{
    public PvpServerInfo PvpServer;
	public RecStartPvp()
	{
	}
}

public class PvpServerInfo
{
    public PvpServerInfo()
    {
    }

    public string SessionId { get; set; }

    public int OpResult { get; set; }

    public string RoomIp { get; set; }
}
