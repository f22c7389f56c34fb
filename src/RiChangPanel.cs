/*
 * Both methods have empty bodies and take no action when called.
 */
using UnityEngine;

public class RiChangPanel : MonoBehaviour 
{
    public void Init(HudHuoDong manager)
    {

    }

    public void UpdateUI()
    {

    }
}
