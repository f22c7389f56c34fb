using UnityEngine;

/// <summary>
/// Marks a pop-up's mask as clickable while a guide runs (enabled by UIMask.SetIgnoreGuideActive).
/// </summary>
public class UIIgnoreGuide : MonoBehaviour
{
}
