// Host side of NGUI's UICamera (touch screen not available here): delivers a click, press, drag or selection to one object as NGUI would.
using System;
using System.Reflection;
using UnityEngine;

// One finger: UICamera.currentTouch is the same object for the whole session, its pos in screen pixels
// (also given to Input.mousePosition).
// Each event goes, as a message, to every MonoBehaviour on the object that has the method (OnClick,
// OnPress(bool), OnDragStart, OnDrag(Vector2), OnDragEnd, OnSelect(bool)); NGUI's own components
// (UIButton, UIEventTrigger, UIToggle, UIPlayAnimation, UIInput, UIDragScrollView, UIDragObject) answer them.
public static class UIClick
{
    const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    // A tap: press, release, click.
    public static void Click(GameObject go)
    {
        if (!Usable(go))
        {
            return;
        }
        if (Touch().pressed != go)
        {
            Press(go, true);
        }
        Press(go, false);
        Begin(go);
        Send(go, "OnClick", null);
    }

    // Finger down on the object, or up (ending a drag it started).
    public static void Press(GameObject go, bool pressed)
    {
        if (!Usable(go))
        {
            return;
        }
        UICamera.MouseOrTouch touch = Begin(go);
        if (pressed)
        {
            Camera cam = UICamera.currentCamera;
            touch.pos = cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : Vector2.zero;
            touch.lastPos = touch.pos;
            touch.delta = Vector2.zero;
            touch.totalDelta = Vector2.zero;
            touch.pressed = go;
            touch.dragStarted = false;
            Input.SimulateMousePosition(touch.pos);
            Send(go, "OnPress", true);
            return;
        }
        if (touch.dragStarted)
        {
            touch.dragStarted = false;
            Send(go, "OnDragEnd", null);
        }
        Send(go, "OnPress", false);
        touch.pressed = null;
        UIScrollView sv = OwnScrollView(go);
        if (sv != null)
        {
            sv.Press(false);
        }
    }

    // The finger moves by delta pixels; a drag on an object not held is a whole swipe (press, drag, release).
    public static void Drag(GameObject go, Vector2 delta)
    {
        if (!Usable(go))
        {
            return;
        }
        bool held = Touch().pressed == go;
        if (!held)
        {
            Press(go, true);
        }
        UICamera.MouseOrTouch touch = Begin(go);
        UIScrollView sv = OwnScrollView(go);
        if (!touch.dragStarted)
        {
            touch.dragStarted = true;
            if (sv != null)
            {
                sv.Press(true);
            }
            Send(go, "OnDragStart", null);
        }
        touch.lastPos = touch.pos;
        touch.pos += delta;
        touch.delta = delta;
        touch.totalDelta += delta;
        Input.SimulateMousePosition(touch.pos);
        if (sv != null)
        {
            sv.Drag(delta);
        }
        Send(go, "OnDrag", delta);
        if (!held)
        {
            Press(go, false);
        }
    }

    public static void Select(GameObject go, bool selected)
    {
        if (!Usable(go))
        {
            return;
        }
        Begin(go);
        UICamera.selectedObject = selected ? go : null;
        Send(go, "OnSelect", selected);
    }

    static UICamera.MouseOrTouch Touch()
    {
        if (UICamera.currentTouch == null)
        {
            UICamera.currentTouch = new UICamera.MouseOrTouch();
        }
        return UICamera.currentTouch;
    }

    static UICamera.MouseOrTouch Begin(GameObject go)
    {
        UICamera.MouseOrTouch touch = Touch();
        touch.current = go;
        UICamera.currentTouchID = 0;
        UICamera.current = UICamera.list.Count > 0 ? UICamera.list[0] : null;
        if (UICamera.current != null)
        {
            Camera cam = UICamera.current.GetComponent<Camera>();
            if (cam != null)
            {
                UICamera.currentCamera = cam;
            }
        }
        return touch;
    }

    // Inactive objects and those of a switched-off button take no touches.
    static bool Usable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        foreach (UIButton b in go.GetComponents<UIButton>())
        {
            if (b.enabled && !b.isEnabled)
            {
                return false;
            }
        }
        return true;
    }

    // A scroll view dragged on itself (items usually forward to it through UIDragScrollView).
    static UIScrollView OwnScrollView(GameObject go)
    {
        return go.GetComponent<UIDragScrollView>() == null ? go.GetComponent<UIScrollView>() : null;
    }

    // Like Unity's SendMessage: each component's method of that name, taking no argument or this one.
    static void Send(GameObject go, string name, object arg)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null)
            {
                continue;
            }
            MethodInfo mi = Find(mb.GetType(), name, arg);
            if (mi == null)
            {
                continue;
            }
            try
            {
                mi.Invoke(mb, mi.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }
    }

    static MethodInfo Find(Type type, string name, object arg)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo mi in t.GetMethods(Flags))
            {
                if (mi.Name != name)
                {
                    continue;
                }
                ParameterInfo[] ps = mi.GetParameters();
                if (ps.Length == 0 || (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    return mi;
                }
            }
        }
        return null;
    }
}
