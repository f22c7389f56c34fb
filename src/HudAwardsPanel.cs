/*
 * Keeps two index-aligned lists: the shown items and the hud time at which each was added.
 * ReturnItem removes from both. Items are borrowed from the pool and returned either when Update
 * finds them older than ItemShowTime or all at once in End. Update closes the hud once no item is
 * left and the multiple-awards panel is shut, and _closingSelf keeps it from asking twice.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shared awards pop-up. AddItem shows one gained item that floats up and goes after ItemShowTime;
/// OpenMultiplyAwardsPanel shows a list of rewards. The hud closes itself once nothing is shown.
/// </summary>
public class HudAwardsPanel : HudBase
{
    public MultiplyAwardsPanel MultiplyAwardsPanel;
    public Transform ItemRoot;
    public float ItemShowTime = 1.5f;
    public float ItemSpacing = 90f;

    private const string ItemPath = "Hud/Items/Item";
    private List<NewItem> _items = new List<NewItem>();
    private List<float> _itemTimes = new List<float>();
    private bool _closingSelf;

    public override void Init1()
    {
        base.Init1();
        _closingSelf = false;
        MultiplyAwardsPanel.gameObject.SetActive(false);
    }

    public void AddItem(int itemId, int itemNum)
    {
        GameObject obj = PoolManager.Instance.BorrowResource(ItemPath);
        if (obj == null)
        {
            return;
        }
        _closingSelf = false;
        NewItem item = obj.GetComponent<NewItem>();
        Transform root = ItemRoot != null ? ItemRoot : transform;
        obj.transform.parent = root;
        obj.transform.localScale = Vector3.one;
        // Each item starts one spacing below the previous ones: with spacing 90 and two items
        // shown, it starts at -180 and floats up to -90.
        obj.transform.localPosition = new Vector3(0, -ItemSpacing * _items.Count, 0);
        item.Init(itemId, itemNum);
        obj.transform.DOLocalMoveY(obj.transform.localPosition.y + ItemSpacing, ItemShowTime);
        _items.Add(item);
        // The stamp uses HudBase's _timing, which advances in scaled time, so items age with the
        // game clock.
        _itemTimes.Add(_timing);
    }

    public void OpenMultiplyAwardsPanel(List<NewItemStruct> items, int titleIndex = 0)
    {
        _closingSelf = false;
        MultiplyAwardsPanel.OpenPanel(items, titleIndex);
    }

    public override void Update()
    {
        base.Update();
        // Walking backwards keeps RemoveAt from skipping the next item.
        for (int i = _items.Count - 1; i >= 0; i--)
        {
            if (_timing - _itemTimes[i] >= ItemShowTime)
            {
                ReturnItem(i);
            }
        }
        if (_init && !_closingSelf && _items.Count == 0 && !MultiplyAwardsPanel.IsOpen)
        {
            _closingSelf = true;
            HudManager.Instance.CloseHud(HudType, true);
        }
    }

    public override void End()
    {
        base.End();
        for (int i = _items.Count - 1; i >= 0; i--)
        {
            ReturnItem(i);
        }
    }

    private void ReturnItem(int index)
    {
        if (_items[index] != null)
        {
            // Stops the float tween before the object goes back to the pool for reuse.
            _items[index].transform.DOKill();
            PoolManager.Instance.ReturnResource(ItemPath, _items[index].gameObject);
        }
        _items.RemoveAt(index);
        _itemTimes.RemoveAt(index);
    }
}
