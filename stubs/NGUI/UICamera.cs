// Stand-in for NGUI's UICamera and RealTime (library not available here): the current touch and camera of the event being delivered, and unscaled time.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public bool dragStarted;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static GameObject selectedObject;
    static Camera mCurrentCamera;

    // The camera of the last event; before any event, the first UI camera, else the main camera.
    public static Camera currentCamera
    {
        get
        {
            if (mCurrentCamera != null)
            {
                return mCurrentCamera;
            }
            foreach (UICamera c in list)
            {
                Camera cam = c.GetComponent<Camera>();
                if (cam != null)
                {
                    return cam;
                }
            }
            return Camera.main != null ? Camera.main : Object.FindObjectOfType<Camera>();
        }
        set { mCurrentCamera = value; }
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }
}

public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    // Real seconds of the last frame, whatever Time.timeScale is.
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
