/*
 * Holds the map ids, spawner ids and move ranges of consecutive rounds on one map; Clone is
 * shallow, so copies share the same three lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelSceneInfo : ICloneable
{
	public List<int> MapId = new List<int>();
	public List<string> RoundSpawnerIdLst = new List<string>();
	public List<string> RoundMoveRangeXLst = new List<string>();
	
	object ICloneable.Clone()
	{
		return this.Clone();
	}
	
	public LevelSceneInfo Clone()
	{
		return (LevelSceneInfo)this.MemberwiseClone();
	}
}
