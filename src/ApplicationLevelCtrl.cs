/*
 * Holds a level prefab's scene name and its HUD root.
 */
using UnityEngine;

public class ApplicationLevelCtrl : MonoBehaviour
{
    public SceneName SceneName;

    public HudRoot HudRoot;
}
