using UnityEngine;

/// <summary>
/// 通用等待加载面板
/// </summary>
public class HudWaitLoadPanel : HudBase
{
}
