using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the sweep log: the run number and that run's drops, laid out from a local item pool.
/// </summary>
public class MoppingResultItem : MonoBehaviour
{
    public GameObject ItemsRoot;
    public UILabel CountLbl;

    // Iteam表
    List<NewItem> _items = new List<NewItem>();

    // Iteam对象池
    List<NewItem> _itemsPool = new List<NewItem>();

    void Start()
    {
    
    }
    public void Init(MoppingRunningPanel manager)
    {
    }
    /// <summary>
    /// 设置结果信息
    /// </summary>
    /// <param name="awardItems">奖励掉落</param>
    public void SetData(int moppingIndex, Dictionary<int,int> awardItems)
    {        
        // The row's old items go back to the pool before new ones are laid out, so reusing a row
        // never stacks items.
        ReturnAllItem();

        CountLbl.text = "第" + moppingIndex + "次";
        int i = 0;
        foreach (var item in awardItems)
        {
            NewItem tempItem = ProvideItem();
            tempItem.Init(item.Key,item.Value,false);
            // Items sit 70 units apart in the order the dictionary gives them.
            tempItem.transform.localPosition = new Vector3(70 * i,0f,0f);
            i++;
        }
        
    }
    // Iteam获取
    private NewItem ProvideItem()
    {
        NewItem newItem = null;
        // Pooled items come back already parented and set up, so only new ones need that setup.
        if (_itemsPool.Count != 0)
        {
            newItem = _itemsPool[0];
            _itemsPool.RemoveAt(0);
        }
        else
        {
            newItem = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(
            ResourceType.Hud + "/Items/Item", 0))).GetComponent<NewItem>();
            newItem.transform.parent = ItemsRoot.transform;
            newItem.transform.localScale = new Vector3(1f, 1f, 1f);
            newItem.m_alignment = AlignMentType.OnlyPicAndNum;
        }
        _items.Add(newItem);
        newItem.gameObject.SetActive(true);
        return newItem;
    }
    public void ReturnAllItem()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            _itemsPool.Add(_items[i]);
            _items[i].gameObject.SetActive(false);
        }
        _items.Clear();
    }
}

#if false // kept out of the build: Define.cs holds the built copy
public enum MoppingType
{
    /// <summary>
    /// 足够数量后停止    
    /// </summary>
    MoppingCanStopWhenEnough,
    /// <summary>
    /// 普通扫荡
    /// </summary>
    MoppingNormal
}
#endif
