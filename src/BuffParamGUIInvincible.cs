using UnityEngine;

/// <summary>
/// Editor GUI of the invincibility buff's parameters: it has only the common time fields.
/// </summary>
public class BuffParamGUIInvincible : BuffParamGUIBase
{
}
