// Stand-in for NGUI's scrolling parts (library not available here): UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild, UIDragObject, UIWrapContent.
using UnityEngine;

// A scroll view moves its panel's transform and shifts the clip offset the other way, so the clip area slides over the content.
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    UIPanel mPanel;
    Vector3 mStartPos;
    Vector2 mStartClip;
    bool mInit;
    bool mDragging;

    public UIPanel panel
    {
        get
        {
            Init();
            return mPanel;
        }
    }

    void Init()
    {
        if (mInit)
        {
            return;
        }
        mInit = true;
        mPanel = GetComponent<UIPanel>();
        mStartPos = transform.localPosition;
        mStartClip = mPanel != null ? mPanel.clipOffset : Vector2.zero;
    }

    protected virtual void Awake()
    {
        Init();
    }

    void StopSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
    }

    // Back to the place the view had when it was made (the start of its content).
    public void ResetPosition()
    {
        Init();
        StopSpring();
        transform.localPosition = mStartPos;
        if (mPanel != null)
        {
            mPanel.clipOffset = mStartClip;
        }
    }

    public void MoveRelative(Vector3 relative)
    {
        Init();
        transform.localPosition += relative;
        if (mPanel != null)
        {
            Vector2 co = mPanel.clipOffset;
            mPanel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
        }
    }

    public void Press(bool pressed)
    {
        if (pressed)
        {
            StopSpring();
        }
        else if (mDragging)
        {
            mDragging = false;
            if (onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    // A finger move of delta screen pixels, kept to the view's direction.
    public void Drag(Vector2 delta)
    {
        if (!mDragging)
        {
            mDragging = true;
            if (onDragStarted != null)
            {
                onDragStarted();
            }
        }
        if (movement == Movement.Horizontal)
        {
            delta.y = 0f;
        }
        else if (movement == Movement.Vertical)
        {
            delta.x = 0f;
        }
        else if (movement == Movement.Custom)
        {
            delta = new Vector2(delta.x * customMovement.x, delta.y * customMovement.y);
        }
        // The view moves by the raw screen-pixel delta. It has no momentum after release and no
        // pull back inside the content's bounds, both of which NGUI's scroll view has.
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    protected virtual void Start()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }

    protected virtual void OnPress(bool pressed)
    {
        if (enabled && scrollView != null)
        {
            scrollView.Press(pressed);
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (enabled && scrollView != null)
        {
            scrollView.Drag(delta);
        }
    }
}

// Eases a panel's transform to a target position, shifting its clip offset the other way.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    protected virtual void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
        }
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            panel.clipOffset = new Vector2(co.x - (after.x - before.x), co.y - (after.y - before.y));
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(go);
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

// Centres the scroll view on one of this object's children: on request, at start and after a drag (the nearest one).
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;
    UIScrollView mScrollView;
    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    UIScrollView FindScrollView()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
        return mScrollView;
    }

    protected virtual void Start()
    {
        Recenter();
    }

    protected virtual void OnEnable()
    {
        UIScrollView sv = FindScrollView();
        if (sv != null)
        {
            sv.onDragFinished -= OnDragFinished;
            sv.onDragFinished += OnDragFinished;
        }
    }

    protected virtual void OnDisable()
    {
        if (mScrollView != null)
        {
            mScrollView.onDragFinished -= OnDragFinished;
        }
    }

    void OnDragFinished()
    {
        if (enabled)
        {
            Recenter();
        }
    }

    // Position of t in the panel's space, and the centre of the clip area in that space.
    static Vector3 InPanel(UIPanel panel, Transform t)
    {
        return panel.transform.InverseTransformPoint(t.position);
    }

    static Vector3 PanelCentre(UIPanel panel)
    {
        Vector4 r = panel.baseClipRegion;
        Vector2 co = panel.clipOffset;
        return new Vector3(r.x + co.x, r.y + co.y, 0f);
    }

    public void Recenter()
    {
        UIScrollView sv = FindScrollView();
        UIPanel panel = sv != null ? sv.panel : null;
        if (panel == null)
        {
            return;
        }
        Vector3 centre = PanelCentre(panel);
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy)
            {
                continue;
            }
            float d = (InPanel(panel, t) - centre).sqrMagnitude;
            if (d < bestDist)
            {
                bestDist = d;
                best = t;
            }
        }
        if (best != null)
        {
            CenterOn(best);
        }
    }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = FindScrollView();
        UIPanel panel = sv != null ? sv.panel : null;
        if (panel == null || target == null)
        {
            return;
        }
        Vector3 offset = InPanel(panel, target) - PanelCentre(panel);
        if (sv.movement == UIScrollView.Movement.Horizontal)
        {
            offset.y = 0f;
        }
        else if (sv.movement == UIScrollView.Movement.Vertical)
        {
            offset.x = 0f;
        }
        offset.z = 0f;
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength).onFinished = onFinished;
        if (onCenter != null)
        {
            onCenter(mCenteredObject);
        }
    }
}

public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public Vector3 dragMovement = new Vector3(1f, 1f, 0f);

    protected virtual void OnDrag(Vector2 delta)
    {
        if (enabled && target != null)
        {
            // Screen pixels go straight onto the target's local position. NGUI's UIDragObject
            // turns the finger move into world units and keeps momentum.
            target.localPosition += Vector3.Scale(new Vector3(delta.x, delta.y, 0f), dragMovement);
        }
    }
}

/// <summary>
/// Holds only the item size here. NGUI's UIWrapContent moves its children from one end to the other
/// as the view scrolls, so a few items fill an endless list.
/// </summary>
public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
}
