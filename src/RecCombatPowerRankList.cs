/*
 * Holds a ranking reply: the user's own rank and the list of ranked combat power entries.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// 战力排行列表
/// </summary>
public class RecCombatPowerRankList : RecWebBase
{
    public int urank;
    public List<CombatPowerRankInfo> ranklist;

    public RecCombatPowerRankList()
    {

    }

}
