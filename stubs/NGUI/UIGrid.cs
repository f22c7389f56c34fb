// Stand-in for NGUI's UIGrid (library not available here): lays its active children out in cells, now or on the next frame.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    bool mReposition;

    // Asks for a layout on the next Update (the grid wakes up for it).
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
        enabled = false;
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        return list;
    }

    // Cell i goes to column i % maxPerLine and row i / maxPerLine (swapped when vertical), top-left first.
    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int a = maxPerLine > 0 ? i % maxPerLine : i;
            int b = maxPerLine > 0 ? i / maxPerLine : 0;
            int x = arrangement == Arrangement.Horizontal ? a : b;
            int y = arrangement == Arrangement.Horizontal ? b : a;
            Transform t = list[i];
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
        }
    }
}
