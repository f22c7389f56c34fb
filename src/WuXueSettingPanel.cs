/*
 * Builds the technique settings panel from two pooled item sets. One is a row of slot icons
 * showing the equipped techniques. The other is a grid of selectable entries, one for each
 * technique in the manager's AllWuGongDatas. UpdateUI first moves every shown item back to its
 * pool and hides it. CreateAllItems then rebuilds both sets from UserInfo.EquipedWuGong, reusing
 * pooled items or instantiating prefabs. Init must run first, because the grid reads _manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class WuXueSettingPanel : MonoBehaviour
{
    private HudWuXue _manager;

    public GameObject SelectIconRoot;
    public GameObject SelectUseRoot;

    /// <summary>
    /// Pools hold hidden items kept for reuse, and the two lists below hold the items now shown.
    /// ReturnAllItems moves every shown item into the matching pool.
    /// </summary>
    private List<WuXueSelectUseItem> _useItemPool = new List<WuXueSelectUseItem>();
    private List<WuXueSelectIconItem> _selectedItemPool = new List<WuXueSelectIconItem>();

    private List<WuXueSelectUseItem> _useItem = new List<WuXueSelectUseItem>();
    private List<WuXueSelectIconItem> _selectedItem = new List<WuXueSelectIconItem>();



    // Use this for initialization
    public void Init(HudWuXue manager)
    {
        _manager = manager;
        UpdateUI();
    }

    public void Invoke_CloseSettingPanel()
    {
        this.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        // A hidden panel keeps its previous items until UpdateUI runs again while it is active.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        ReturnAllItems();
        CreateAllItems();
        
    }

    public void ReturnAllItems()
    {
        foreach(WuXueSelectUseItem item in _useItem)
        {
            _useItemPool.Add(item);
            item.gameObject.SetActive(false);
        }
        _useItem.Clear();

        foreach (WuXueSelectIconItem item in _selectedItem)
        {
            _selectedItemPool.Add(item);
            item.gameObject.SetActive(false);
        }
        _selectedItem.Clear();
    }

    public void CreateAllItems()
    {

        // This is a copy of the equipped ids, so padding it with zeros below leaves
        // UserInfo.EquipedWuGong unchanged.
        List<int> userEquipedWuGongList = new List<int>();
        foreach(int wuGongId in ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong)
        {
            userEquipedWuGongList.Add(wuGongId);
        }


        if (userEquipedWuGongList != null)
        {
            // Pads with 0 up to WuGongEquipMaxCount so that every slot gets an icon. With a max of
            // 3 and ids [12], the list becomes [12, 0, 0].
            while (userEquipedWuGongList.Count < Common.WuGongEquipMaxCount)
            {
                userEquipedWuGongList.Add(0);
            }

            int i = 0;
            foreach (int wuGongId in userEquipedWuGongList)
            {
                WuXueSelectIconItem tmpItem = null;
                // Takes the first pooled item when there is one; otherwise it loads and
                // instantiates the prefab.
                if (_selectedItemPool.Count > 0)
                {
                    tmpItem = _selectedItemPool[0];
                    _selectedItemPool.RemoveAt(0);
                }

                if (tmpItem == null)
                {
                    tmpItem = Instantiate((GameObject)GameRunningData.Instance.Load(ResourceType.Hud + "/HudWuXue/WuXueSelectIconItem")).GetComponent<WuXueSelectIconItem>();
                }

                tmpItem.transform.parent = SelectIconRoot.transform;
                tmpItem.transform.localScale = Vector3.one;
                // Slots sit 200 units apart along x, in slot order.
                tmpItem.transform.localPosition = new Vector3(200 * i, 0, 0);
                tmpItem.gameObject.SetActive(true);

                // Id 0 marks an empty slot, which gets null data.
                if (wuGongId == 0)
                {
                    tmpItem.SetData(null, i);
                }
                else
                {
                    tmpItem.SetData(DataManager.WuGongData.GetObject(wuGongId), i);
                }
                _selectedItem.Add(tmpItem);

                i = i + 1;
            }
        }

        int j = 0;
        foreach (KeyValuePair<int, int> wuGong in _manager.AllWuGongDatas)
        {
            WuXueSelectUseItem tmpItem = null;
            if (_useItemPool.Count > 0)
            {
                tmpItem = _useItemPool[0];
                _useItemPool.RemoveAt(0);
            }

            if (tmpItem == null)
            {
                tmpItem = Instantiate((GameObject)GameRunningData.Instance.Load(ResourceType.Hud + "/HudWuXue/WuXueSelectUseItem")).GetComponent<WuXueSelectUseItem>();
            }

            tmpItem.transform.parent = SelectUseRoot.transform;
            tmpItem.transform.localScale = Vector3.one;
            // Lays out a grid four columns wide. j = 5 gives column 1, row 1, which is position
            // (170, -78).
            tmpItem.transform.localPosition = new Vector3(170 * (j % 4), -78 * (j / 4), 0);
            tmpItem.gameObject.SetActive(true);
            
            // 判断是否已经在队列中
            bool isUse = false;
            int index = 0;
            // An equipped technique takes its position in the padded list as the slot index that
            // the entry displays.
            if (userEquipedWuGongList.Contains(wuGong.Key))
            {
                isUse = true;
                index = userEquipedWuGongList.IndexOf(wuGong.Key);
            }

            // wuGong.Value is passed as the level shown on the entry.
            tmpItem.SetData(wuGong.Key, isUse , index , wuGong.Value);
            _useItem.Add(tmpItem);

            j = j + 1;
        }

    }
}
