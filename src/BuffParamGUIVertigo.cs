using UnityEngine;

/// <summary>
/// Editor GUI of the stun buff's parameters: it has only the common time fields.
/// </summary>
public class BuffParamGUIVertigo : BuffParamGUIBase
{
}
