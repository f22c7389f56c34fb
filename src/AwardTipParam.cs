/*
 * Inspector-tunable spacing, duration, scale and local start and end positions for reward items as
 * they appear and disappear.
 */
using System;
using UnityEngine;

[Serializable]
public class AwardTipParam
{
    [Tooltip("奖励物品出现时间间隔")]
    public float m_interval = 0.5f;

    [Tooltip("奖励物品出现的初始位置(Local)")]
    public Vector3 m_StartPos = Vector3.zero;

    [Tooltip("奖励物品消失的位置(Local)")]
    public Vector3 m_EndPos = Vector3.zero;

    [Tooltip("奖励物品的大小")]
    public Vector3 m_scale = Vector3.one;

    [Tooltip("奖励物品出现到消失的时间")]
    public float m_showtime = 0.8f;
}
