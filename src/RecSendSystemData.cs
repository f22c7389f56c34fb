/// <summary>
/// Adds nothing to RecWebBase; its constructor is empty, all members inherited.
/// </summary>
public class RecSendSystemData : RecWebBase
{
    public RecSendSystemData()
    {
    }
}
