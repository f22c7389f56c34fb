using UnityEngine;

/// <summary>
/// Editor GUI of the freeze buff's parameters: it has only the common time fields.
/// </summary>
public class BuffParamGUIFixedBody : BuffParamGUIBase
{
}
