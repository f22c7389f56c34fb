using UnityEngine;

/// <summary>
/// 地图界面里图标要显示开启了的
/// </summary>
public class SystemNormalUIBtn : SystemUIBtnBase
{
  
}
