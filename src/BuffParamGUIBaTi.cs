using UnityEngine;

/// <summary>
/// Editor GUI of the super-armour buff's parameters: it has only the common time fields.
/// </summary>
public class BuffParamGUIBaTi : BuffParamGUIBase
{
}
