/*
 * Panel component whose Init and UpdateUI methods have empty bodies.
 */
using UnityEngine;

public class ChengJiuPanel : MonoBehaviour 
{
    public void Init(HudHuoDong manager)
    {
    }

    public void UpdateUI()
    {
    }
}
