// Stand-in for NGUI's NGUITools and NGUIMath (library not available here): component helpers, silent sound and widget bounds.
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        return comp != null ? comp : go.AddComponent<T>();
    }

    // The first T on t or one of its parents.
    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    // The UI draws on one camera here.
    public static Camera FindCameraForLayer(int layer)
    {
        return UICamera.currentCamera;
    }

    // No sound is played here: nothing is returned, as NGUI does when sound is off.
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        return null;
    }
}

public static class NGUIMath
{
    // World-space box around every widget under t (t's position when there is none).
    public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
    {
        UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
        {
            return new Bounds(t.position, Vector3.zero);
        }
        bool first = true;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            Vector2 po = w.pivotOffset;
            float x0 = -po.x * w.width;
            float y0 = -po.y * w.height;
            Vector3[] corners =
            {
                w.transform.TransformPoint(new Vector3(x0, y0, 0f)),
                w.transform.TransformPoint(new Vector3(x0 + w.width, y0 + w.height, 0f)),
            };
            foreach (Vector3 c in corners)
            {
                min = first ? c : Vector3.Min(min, c);
                max = first ? c : Vector3.Max(max, c);
                first = false;
            }
        }
        Bounds b = new Bounds();
        b.SetMinMax(min, max);
        return b;
    }
}
