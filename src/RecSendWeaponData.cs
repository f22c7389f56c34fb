/// <summary>
/// Adds nothing to RecWebBase; its constructor is empty, all members inherited.
/// </summary>
public class RecSendWeaponData : RecWebBase
{
    public RecSendWeaponData()
    {
    }
}
