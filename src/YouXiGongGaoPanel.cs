using UnityEngine;

/////////////////////////////
/// 系统管理-游戏公告面板
/////////////////////////////
public class YouXiGongGaoPanel : SystemSecondPanelBase
{
}
