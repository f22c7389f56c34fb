/*
 * Restarts every listed UITweener from the beginning each time this object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenEnableActive : MonoBehaviour
{
    public List<UITweener> tweens = new List<UITweener>();


    void OnEnable()
    {
        foreach (UITweener t in tweens)
        {
            t.enabled = true;
            t.ResetToBeginning();
        }
    }
}
