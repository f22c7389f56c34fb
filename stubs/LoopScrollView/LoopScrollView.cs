// Stand-in for the LoopScrollView NGUI list helper (not available here): one row per entry under this object, rows named by their index.
using System.Collections.Generic;
using UnityEngine;

public class LoopScrollView : MonoBehaviour
{
    public delegate void OnItemChange(GameObject item);

    public UIScrollView m_scrollView;
    public float CellHeight = 100f;

    private readonly List<GameObject> _rows = new List<GameObject>();
    private readonly List<GameObject> _unfilled = new List<GameObject>();
    private OnItemChange _onItemChange;

    // Takes the objects the caller put under this one as the rows, named "0", "1", ...
    public void Init(bool resetPosition = true)
    {
        _rows.Clear();
        _unfilled.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            _rows.Add(transform.GetChild(i).gameObject);
        }
        Layout(_rows.Count);
    }

    public List<T> GetItemList<T>() where T : Component
    {
        var list = new List<T>();
        foreach (GameObject row in _rows)
        {
            T item = row.GetComponent<T>();
            if (item != null)
            {
                list.Add(item);
            }
        }
        return list;
    }

    // onItemChange fills a row from its name (the entry index); the second delegate is not needed here.
    public void SetDelegate(OnItemChange onItemChange, OnItemChange onItemRelease = null)
    {
        _onItemChange = onItemChange;
        FillUnfilled();
    }

    // Shows count rows. Entries past the caller's rows get copies of the first row, filled through the delegate
    // (as rows scrolled into view would be); rows past count are hidden.
    public void UpdateListItem(int count)
    {
        while (_rows.Count < count && _rows.Count > 0)
        {
            GameObject copy = (GameObject)Instantiate(_rows[0]);
            copy.transform.parent = transform;
            copy.transform.localScale = _rows[0].transform.localScale;
            _rows.Add(copy);
            _unfilled.Add(copy);
        }
        Layout(count);
        FillUnfilled();
    }

    private void Layout(int count)
    {
        for (int i = 0; i < _rows.Count; i++)
        {
            _rows[i].name = i.ToString();
            _rows[i].transform.localPosition = new Vector3(0f, -i * CellHeight, 0f);
            _rows[i].SetActive(i < count);
        }
    }

    private void FillUnfilled()
    {
        if (_onItemChange == null)
        {
            return;
        }
        GameObject[] rows = _unfilled.ToArray();
        _unfilled.Clear();
        foreach (GameObject row in rows)
        {
            if (row.activeSelf)
            {
                _onItemChange(row);
            }
            else
            {
                _unfilled.Add(row);
            }
        }
    }
}
