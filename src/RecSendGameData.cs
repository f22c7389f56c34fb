/// <summary>
/// Adds nothing to RecWebBase; its constructor is empty, all members inherited.
/// </summary>
public class RecSendGameData : RecWebBase
{
    public RecSendGameData()
    {
    }
}
