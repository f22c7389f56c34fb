/*
 * Serializable data for one wave, holding its X move range and its spawner ids, cloneable for
 * duplicated editor items.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelWaveInfo : System.ICloneable
{

    public Vector2 MoveRangeX;

    public List<int> SpawnerIds = new List<int>();


    #region ICloneable 成员
    object System.ICloneable.Clone()
    {
        return this.Clone();
    }
    public LevelWaveInfo Clone()
    {
        // MemberwiseClone copies MoveRangeX by value, but the copy shares the same SpawnerIds list
        // instance.
        return (LevelWaveInfo)this.MemberwiseClone();
    }
    #endregion
    /// <summary>
    /// Returns 0 for an empty list or when no id is positive.
    /// </summary>
    public int GetMaxSpwanerId()
    {
        var maxSpwanerId = 0;

        for (int i = 0; i < SpawnerIds.Count; i++)
        {
            if (SpawnerIds[i] > maxSpwanerId)
            {
                maxSpwanerId = SpawnerIds[i];
            }
        }

        return maxSpwanerId;
    }
}
