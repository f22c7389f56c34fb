/*
 * Serializable lists of distances and durations for a skill's movement.
 */
using UnityEngine; 
using System.Collections.Generic;
using System;

[Serializable]
public class SkillMove
{
    public List<float> Distances;
    public List<float> Durations;
}
