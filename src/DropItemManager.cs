/*
 * Keeps one lazily created manager that spawns pooled pickups and hands them back. CreateDropItem
 * borrows an object keyed "Model/DropItem/<item type>", starts its animated Drop and records it in
 * _dropItems. ReturnDropItem gives an item back under the path it stored during Drop, and
 * DestroyItems returns every non-null recorded item.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItemManager
{
    public List<DropItemBase> _dropItems;
    private static DropItemManager _instance;
    public DropItemManager() { }
    public static DropItemManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DropItemManager();
                _instance.Init();
            }
            return _instance;
        }
    }
    public void Init()
    {
        _dropItems = new List<DropItemBase>();
    }
    public DropItemBase CreateDropItem(Vector3 initPos, int itemId, int itemNumber)
    {
        ItemType type = Common.GetItemType(itemId);
        DropItemBase temp = null;
        // The pool key is built the same way as the path passed to Drop below, so the later return
        // uses the matching key.
        GameObject targetObj = PoolManager.Instance.BorrowResource(ResourceType.Model.ToString() + "/DropItem/" + (type.ToString()), true, 0);
        if (targetObj != null)
        {
            temp = targetObj.GetComponent<DropItemBase>();
        }
        temp.Drop(ResourceType.Model.ToString() + "/DropItem/" + (type.ToString()), initPos, itemId, itemNumber);
        _dropItems.Add(temp);
        return temp;
    }
    public void ClearData()
    {
    }
    public void ReturnDropItem(DropItemBase dropItem)
    {
        PoolManager.Instance.ReturnResource(dropItem.path, dropItem.gameObject, true);
    }
    public void DestroyItems()
    {
        if (_dropItems != null)
        {
            for (int i = 0; i < _dropItems.Count; i++)
            {
                if (_dropItems[i] != null)
                {
                    ReturnDropItem(_dropItems[i]);
                }
            }
        }
    }
}
