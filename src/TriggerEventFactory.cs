/*
 * Creates trigger events, keeping one shared instance per event type. Each request rebinds that
 * instance to the given character, so a later request for the same type redirects the earlier
 * caller's object.
 */
using System.Collections.Generic;

public class TriggerEventFactory
{
    private static Dictionary<TriggerEventType, TriggerEventBase> _pools = new Dictionary<TriggerEventType, TriggerEventBase>();
    public static TriggerEventBase CreateTriggerEvent(TriggerEventType type, CharacterBase character)
    {
        TriggerEventBase temp = null;
        if (_pools.ContainsKey(type))
        {
            temp = _pools[type];
            temp.Init(character);
            return temp;
        }
        // TriggerEvent_CreateCharacter is the only type built here.
        if (type == TriggerEventType.TriggerEvent_CreateCharacter)
        {
            temp = new TriggerEvent_CreateCharacter();
        }
        temp.Init(character);
        _pools.Add(type, temp);
        return temp;
    }
}
