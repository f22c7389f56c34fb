/// <summary>
/// Events a character can trigger (read from tables as numbers), named after their classes.
/// </summary>
public enum TriggerEventType
{
    TriggerEvent_CreateCharacter = 1
}
