using System;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// 角色设定数据类
/// </summary>
[System.Serializable]
public class SettingData
{
    /// <summary>
    /// 障碍
    /// </summary>
    public bool Obstacle;

    /// <summary>
    /// 无敌
    /// </summary>
    public bool Invincible;

    /// <summary>
    /// 静态
    /// </summary>
    public bool Static;
}
