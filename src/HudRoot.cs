/*
 * Holds the UI camera and AllHuds, reachable through the static Instance that Awake sets.
 */
using UnityEngine;

public class HudRoot : MonoBehaviour
{
    public Camera UICamera;
    public static HudRoot Instance;
    public AllHuds AllHuds;
    //Awake
    private void Awake()
    {
        Instance = this;
    }
}
