// Stand-in for the Camera Filter Pack image effects (not available here): the components and their settings, with no rendering.
using UnityEngine;

public class CameraFilterPack_Color_Invert : MonoBehaviour
{
}

public class CameraFilterPack_Distortion_ShockWave : MonoBehaviour
{
    public float TimeX = 1f;
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public float Speed = 1f;

    public void OnValidate()
    {
    }
}

public class CameraFilterPack_Blur_Radial_Fast : MonoBehaviour
{
    public float MovX = 0.5f;
    public float MovY = 0.5f;

    public void OnValidate()
    {
    }
}

public class CameraFilterPack_Colors_Adjust_PreFilters : MonoBehaviour
{
    // Only Normal is known from the callers; other preset names in the level tables fall back to Normal.
    public enum filters
    {
        Normal
    }

    public filters filterchoice = filters.Normal;
    public float FadeFX = 1f;

    public void OnValidate()
    {
    }
}
