/*
 * Shows a centred row of pooled reward items and hides it again. OpenPanel gives back any items
 * still out before borrowing new ones, and Invoke_Close gives them back before hiding. The _items
 * list is what both share.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward list pop-up inside a hud: one item per reward in a centred row, under the title chosen
/// by titleIndex. Closing it closes its hud, except the awards hud, which closes itself when idle.
/// </summary>
public class MultiplyAwardsPanel : MonoBehaviour
{
    public Transform ItemRoot;
    public List<GameObject> Titles = new List<GameObject>();
    public float ItemSpacing = 110f;

    private const string ItemPath = "Hud/Items/Item";
    private List<NewItem> _items = new List<NewItem>();

    public void OpenPanel(List<NewItemStruct> items, int titleIndex = 0)
    {
        gameObject.SetActive(true);
        // Reopening without closing would otherwise leave the earlier items in the row.
        ReturnItems();
        for (int i = 0; i < Titles.Count; i++)
        {
            if (Titles[i] != null)
            {
                Titles[i].SetActive(i == titleIndex);
            }
        }
        Transform root = ItemRoot != null ? ItemRoot : transform;
        for (int i = 0; i < items.Count; i++)
        {
            GameObject obj = PoolManager.Instance.BorrowResource(ItemPath);
            if (obj == null)
            {
                // A failed borrow leaves an empty slot, because i still counts it.
                continue;
            }
            NewItem item = obj.GetComponent<NewItem>();
            obj.transform.parent = root;
            obj.transform.localScale = Vector3.one;
            // Centres the row on x 0: with 3 items and spacing 110, i minus 1 gives -110, 0 and
            // 110; with 2 items, -55 and 55.
            obj.transform.localPosition = new Vector3((i - (items.Count - 1) / 2f) * ItemSpacing, 0, 0);
            item.Init(items[i].id, items[i].num);
            _items.Add(item);
        }
    }

    public void Invoke_Close()
    {
        ReturnItems();
        gameObject.SetActive(false);
        Transform parent = transform.parent;
        // Walks up to the nearest ancestor with a HudBase; if there is none, nothing more is
        // closed.
        while (parent != null && parent.GetComponent<HudBase>() == null)
        {
            parent = parent.parent;
        }
        if (parent != null && !(parent.GetComponent<HudBase>() is HudAwardsPanel))
        {
            parent.GetComponent<HudBase>().Invoke_Close();
        }
    }

    public bool IsOpen
    {
        get { return gameObject.activeSelf; }
    }

    private void ReturnItems()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i] != null)
            {
                PoolManager.Instance.ReturnResource(ItemPath, _items[i].gameObject);
            }
        }
        // Clearing keeps a later call from returning the same objects again.
        _items.Clear();
    }
}
