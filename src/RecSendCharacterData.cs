/// <summary>
/// Subclass of RecWebBase declaring nothing beyond an empty public constructor.
/// </summary>
public class RecSendCharacterData : RecWebBase
{
    public RecSendCharacterData()
    {
    }
}
