// Stand-in for the EasyTouch gesture library (not available here): the gesture events and the Gesture data they carry.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void Cancel2FingersHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);
    public delegate void TouchDown2FingersHandler(Gesture gesture);
    public delegate void TouchStart2FingersHandler(Gesture gesture);

    // Nothing raises these here: no touch screen feeds gestures.
    public static event Cancel2FingersHandler On_Cancel2Fingers;
    public static event DoubleTapHandler On_DoubleTap;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    public static event DragStartHandler On_DragStart;
    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;
    public static event TouchDown2FingersHandler On_TouchDown2Fingers;
    public static event TouchStart2FingersHandler On_TouchStart2Fingers;
}

public class Gesture
{
    public int touchCount;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaPinch;
    public float twistAngle;
    public GameObject pickObject;

    // The touch position in world space at depth z (the library's own spelling).
    public Vector3 GetTouchToWordlPoint(float z)
    {
        Camera cam = Camera.main;
        Vector3 p = new Vector3(position.x, position.y, z);
        return cam != null ? cam.ScreenToWorldPoint(p) : p;
    }

    // guiRect: the rect is in GUI coordinates (y from the top of the screen).
    public bool IsInRect(Rect rect, bool guiRect = false)
    {
        Vector2 p = guiRect ? new Vector2(position.x, Screen.height - position.y) : position;
        return rect.Contains(p);
    }
}
