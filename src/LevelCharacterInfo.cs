/*
 * Serializable pair of a character's data and its appear delay; Clone is shallow, so a copy shares
 * the same OneCharacterData object.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelCharacterInfo : ICloneable
{
	public OneCharacterData OneCharacterData;
	public float AppearDelay;
	
	object ICloneable.Clone()
	{
		return this.Clone();
	}
	
	public LevelCharacterInfo Clone()
	{
		return (LevelCharacterInfo)this.MemberwiseClone();
	}
}
