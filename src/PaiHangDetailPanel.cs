/*
 * Lists every ZhanLiRankAwardData row in a LoopScrollView backed by 11 cloned item objects. Each
 * clone's scale_root is scaled by m_scale, and its panel_root is anchored to the scroll view. Init
 * creates the clones and records the starting position once, binds the items, fills them through
 * UpdateUI and then registers OnItemChange, which fills items as they scroll into view using each
 * object's name as the data index.
 */
using UnityEngine;
using System.Collections.Generic;
public class PaiHangDetailPanel : MonoBehaviour
{
    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;
    List<ZhanLiRankAwardData> m_data;
    GameObject _awardItemPref;
    List<GameObject> _inss;

    bool _getOldPos;
    Vector3 _scrollViewOldPos;

    /// <summary>
    /// Applied to each clone's panel_root/scale_root child. The default shrinks the contents to 0.8
    /// in x and y.
    /// </summary>
    public Vector3 m_scale = new Vector3(0.8f, 0.8f, 1f);
    List<PaiHangBangAwardItem> m_itemlists = new List<PaiHangBangAwardItem>();
    string m_path = string.Empty;

    public void Init()
    {
        m_data = DataManager.ZhanLiRankAwardData.Objects;
        if (_awardItemPref == null)
        {
            _awardItemPref = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/HudPaiHangBang/PaiHangBangAwardItem", true);
            _awardItemPref.SetActive(false);
        }
        if (_inss == null)
        {
            GameObject ins = null;
            Transform trans = null;
            _inss = new List<GameObject>();
            for (int i = 0; i < 11; i++)
            {
                ins = Instantiate(_awardItemPref) as GameObject;
                trans = ins.transform;
                trans.parent = LoopScrollView.transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                Transform other = trans.Find("panel_root/scale_root");
                // Clones without that child keep a scale of one.
                if(other != null)
                    other.localScale = m_scale;
                _inss.Add(ins);
                _SetAnchor(ins);
            }
        }
        if (!_getOldPos)
        {
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init();
        m_itemlists = LoopScrollView.GetItemList<PaiHangBangAwardItem>();
        for (int i = 0, count = m_itemlists.Count; i < count; i++)
        {
            m_itemlists[i].m_DragScrollView.scrollView = LoopScrollView.m_scrollView;
        }
        UpdateUI();
        LoopScrollView.SetDelegate(OnItemChange);

    }
    /// <summary>
    /// 滚动的回调
    /// </summary>
    void OnItemChange(GameObject scrollItem)
    {
        int id = int.Parse(scrollItem.name);
        // Finds the entry at index id, which gives the same result as m_data[id] when id is in
        // range. An id out of range leaves the item unchanged.
        for (int i = 0, count = m_data.Count; i < count; i++)
        {
            if (i == id)
            {
                scrollItem.GetComponent<PaiHangBangAwardItem>().Init(m_data[i]);
                break;
            }
        }
    }

    public void UpdateUI()
    {
        if (m_data.Count == 0)
        {
            return;
        }
        // m_itemlists starts as an empty list, so this check only matters if GetItemList returns
        // null.
        if (m_itemlists == null)
        {
            return;
        }
        LoopScrollView.UpdateListItem(m_data.Count);
        for (int i = 0, count = m_data.Count; i < count; i++)
        {
            // Only as many items as the scroll view created are filled here; the rest are filled
            // through OnItemChange.
            if (i <= m_itemlists.Count - 1)
                m_itemlists[i].Init(m_data[i]);
        }
        ReadyReposition(true);
    }

    void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }

    void _SetAnchor(GameObject scrollItem)
    {
        // FindChild returns null if panel_root is missing, and GetComponent then throws.
        var panel = scrollItem.transform.FindChild("panel_root").GetComponent<UIPanel>();
        // All four offsets are zero, so the item's panel edges follow the scroll view's edges.
        panel.SetAnchor(LoopScrollView.m_scrollView.gameObject, 0, 0, 0, 0);
    }

}
