/*
 * Right side of the item source HUD: a scroll list of rows showing where the manager's item comes
 * from. UpdateUI returns every row to a pool, then adds a GoodsGetItemSmall for each system
 * source. For equipment materials and fragments it also adds a GoodsGetItem for each adventure or
 * elite level whose drop list names the item, stacking all rows 60 units apart. ProvideItem reuses
 * a pooled row of the right kind or instantiates a prefab, and tracks it in _items until
 * ReturnAll. AddGuideBtn then tags the row for one level with a GuideBtn.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoodsPathRightPanel : MonoBehaviour 
{

    HudGoodsGetPathBase _manager;
    public HudGoodsGetPathBase Manager
    {
        get { return _manager; }

    }

    public GameObject Grid;
    public UIPanel ScrollViewUIPanel;
    public UIScrollView ScrollView;

    /// <summary>
    /// _itemPool holds hidden rows ready for reuse; _items holds the rows currently shown.
    /// </summary>
    List<GoodsGetItemBase> _itemPool = new List<GoodsGetItemBase>();
    List<GoodsGetItemBase> _items = new List<GoodsGetItemBase>();

    #region 初始化
    public void Init(HudGoodsGetPathBase manager)
    {
        _manager = manager;
        // Resets the scroll position and clip offset so the list starts at the same place each
        // time.
        ScrollView.transform.localPosition = new Vector3(11,-61,0);
        ScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        //设置该组件不能滑动
        SpringPanel pan = ScrollView.GetComponent<SpringPanel>();
        if(pan!=null)
        {
            // Removing the SpringPanel stops an NGUI spring motion from moving the view away from
            // the position just set.
            Destroy(pan);
        }
    }
    #endregion

    #region 显示面板
    public void UpdateUI()
    {
        // Every row from the previous item goes back to the pool before the list is rebuilt.
        ReturnAll();

        // i lives outside the loop so level rows continue below system rows, e.g. 2 system rows at
        // y 0 and -60 put the first level row at -120.
        int i = 0;

        List<SystemType> systemTypes = Common.GetItemSystemPath(Common.GetItemType(_manager.ItemId));

        for (i = 0; i < systemTypes.Count; i++)
        {
            GoodsGetItemBase item = ProvideItem("GoodsGetItemSmall");
            // Each row forwards drags to this scroll view so the list can be dragged over its
            // rows.
            item.DragScrollView.scrollView = ScrollView;

            item.Init(_manager);
            GoodsGetItemSmall small = item as GoodsGetItemSmall;

            small.SetData(systemTypes[i]);
            item.gameObject.SetActive(true);
            item.transform.localPosition = new Vector3(0, -60 * i, 0);
        }

        if (Common.GetItemType(_manager.ItemId) == ItemType.EquipMaterials
             || Common.GetItemType(_manager.ItemId) == ItemType.KungFuFlagmemt
            || Common.GetItemType(_manager.ItemId) == ItemType.CharacterFlagment)
        {
            
            List<NewLevelData> LevelDatas = new List<NewLevelData>();

            foreach (var item in DataManager.NewLevelData.Objects)
            {
                if (item.LevelSystemType != LevelSystemType.AdventureLevel && item.LevelSystemType != LevelSystemType.EliteLevel)
                    continue;

                // MaybeDropItems holds entries split by '|', each a ';' list whose first number is
                // an item ID.
                string[] dropStrs = Util.GetStringArrayFromString(item.MaybeDropItems, '|');

                if (dropStrs == null || dropStrs.Length <= 0)
                    continue;

                for (int j = 0; j < dropStrs.Length; j++)
                {
                    int[] dropStr = Util.GetIntArrayFromString(dropStrs[j], ';');

                    // Entries with fewer than two numbers are skipped.
                    if (dropStr == null || dropStr.Length < 2)
                        continue;

                    int id = dropStr[0];

                    if (id == _manager.ItemId)
                    {
                        LevelDatas.Add(item);
                        // The break stops a level from being listed twice when the item appears in
                        // more than one entry.
                        break;
                    }
                }
            }

            for (int j = 0; j < LevelDatas.Count; j++)
            {
                GoodsGetItemBase item = ProvideItem(insItemName: "GoodsGetItem");
                item.DragScrollView.scrollView = ScrollView;
                item.Init(_manager);

                GoodsGetItem goods = item as GoodsGetItem;

                goods.SetData(LevelDatas[j].Id);
                item.gameObject.SetActive(true);
                item.transform.localPosition = new Vector3(0, -60 * i, 0);

                i++;
            }
        }

        // Runs after the rows are built because it only looks at _items; nothing is tagged if
        // level 4 is not listed.
        AddGuideBtn(4, 220);
    }

    public GoodsGetItemBase ProvideItem(string insItemName = "GoodsGetItem")
    {

        GoodsGetItemBase item = null;
        // The pool is searched by runtime type, taking the first match; any other name goes
        // straight to instantiation.
        if(insItemName == "GoodsGetItemSmall")
        {
            for(int i = 0;i<_itemPool.Count ;i++)
            {
                if ((_itemPool[i] as GoodsGetItemSmall) != null)
                {
                    item = _itemPool[i];
                    _itemPool.RemoveAt(i);
                    break;
                }
            }
        }
        else if (insItemName == "GoodsGetItem")
        {
            for (int i = 0; i < _itemPool.Count; i++)
            {
                if ((_itemPool[i] as GoodsGetItem) != null)
                {
                    item = _itemPool[i];
                    _itemPool.RemoveAt(i);
                    break;
                }
            }
        }

        if(item == null)
        {
            GameObject itemObj = (GameObject)GameRunningData.Instance.Load(ResourceType.Hud + "/Items/" + insItemName);

            item = ((GameObject)GameObject.Instantiate(itemObj)).GetComponent<GoodsGetItemBase>();
            item.transform.parent = Grid.transform;
            item.transform.localScale = Vector3.one;
            // Setting the name from the prefab drops Unity's "(Clone)" suffix.
            item.gameObject.name = itemObj.name;
        }

        // Every row handed out, pooled or new, is tracked so the next ReturnAll can reclaim it.
        _items.Add(item);

        return item;
    }

    public void ReturnAll()
    {
        foreach (var item in _items)
        {
            // Returned rows stay under Grid and are only hidden, so reuse needs no reparenting.
            _itemPool.Add(item);
            item.gameObject.SetActive(false);
        }

        _items.Clear();

    }

    #endregion

    public void AddGuideBtn(int levelId, int guideBtnId)
    {

        foreach (var item in _items)
        {
            // Only level rows carry LevelData; system rows are skipped.
            GoodsGetItem _item = item as GoodsGetItem;

            if (_item != null)
            {
                if (_item.LevelData.Id == levelId)
                {
                    var guideBtn = item.GetComponent<GuideBtn>();

                    // A reused row may already have a GuideBtn, so one is added only when none
                    // exists.
                    if (guideBtn == null)
                        guideBtn = item.gameObject.AddComponent<GuideBtn>();

                    guideBtn.GuideBtnId = guideBtnId;
                }

            }
        }

    }

}
