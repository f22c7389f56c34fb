/*
 * Server picker used by HudCreateName. Init creates seven items once, records the scroll view's
 * starting position once, initialises LoopScrollView and fills it from ProxyUser's RecServerList.
 * The GET_SERVER_LIST_SUCCESS message runs the same fill when the list arrives later. The
 * selection is one SelectObj marker reparented under the chosen item, and HudCreateName reads
 * SelectServerInfo. _success limits the fill to once per opening and is reset by Init1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerPanel : MonoBehaviour
{
    public GameObject SelectObj;

    private Vector3 _scrollViewOldPos;

    public LoopScrollView LoopScrollView;

    public UIWrapContent WrapContent;
    public UIScrollView ScrollView;
    public Transform ItemsRoot;

    public UIGrid Grid; 
    private HudCreateName _manager;
    private List<ServerItem> _items;
    private RegServerInfo _selectServerInfo;

    public RegServerInfo SelectServerInfo
    {
        get
        {
            return _selectServerInfo;
        }
    }

    private List<ServerItem> _loopItems;


    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        ServerItem item = go.GetComponent<ServerItem>();
        Debug.LogError(realIndex); 
        if (ProxyUser.Instance.RecServerList.serverlist.Count - 1 >= realIndex)
        {
            item.SetData(ProxyUser.Instance.RecServerList.serverlist[realIndex]);
        }
        
    }

    public void Init1()
    {
        _success = false;
    }

    public void Init(HudCreateName manager)
    {
        _manager = manager;
        SelectObj.SetActive(false);
        if (_items == null)
        {
            _items = new List<ServerItem>();
            // Seven items, 115 units apart, are created only when _items is null and start hidden.
            for (int i = 0; i < 7; i++)
            {
                GameObject obj = GameObject.Instantiate(Resources.Load(ResourceType.Hud + "/Items/ServerItem")) as GameObject;
                obj.transform.parent = ItemsRoot;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(i * 115, 0, 0);
                obj.SetActive(false);
                ServerItem item = obj.GetComponent<ServerItem>();
                item.Init(ScrollView, this);
                _items.Add(item);
            }
        }

        if (_getOldPos == false)
        {
            // The start position is recorded only on the first Init, so every reset returns to
            // that same spot.
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init(false);
        _loopItems = LoopScrollView.GetItemList<ServerItem>();
        OnGetServerListSuccess();
    }

    /// <summary>
    /// 有时回调可能会在上个session中查询到服务器列表
    /// </summary>
    private bool _success;

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_LIST_SUCCESS.ToString(), OnGetServerListSuccess);
    }
    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_LIST_SUCCESS.ToString(), OnGetServerListSuccess);
    }

    public void OnSelectItem(ServerItem item)
    {
        // The marker is reparented under the item and reset to its origin and unit scale.
        SelectObj.transform.parent = item.transform;
        SelectObj.transform.localPosition = Vector3.zero;
        SelectObj.transform.localScale = Vector3.one;
        SelectObj.gameObject.SetActive(true);
        _selectServerInfo = item.Info;
    }

    public void UnSelectItem(ServerItem item)
    {
        Transform tran = item.transform;
        // The marker is hidden only if it currently sits under this item.
        if (SelectObj.transform.parent != tran) return;
        if (tran)
        {
            SelectObj.gameObject.SetActive(false);
        }
    }








    
    private void OnGetServerListSuccess()
    {
        //第一次查询
        if (ProxyUser.Instance.RecServerList == null || ProxyUser.Instance.RecServerList.serverlist == null)
        {
            // No list yet: nothing happens, and the success message calls this again when the list
            // arrives.
            return;
        }
        //有时在onInit之前数据就获取到了,需要判断
        if (_success == true) return;
        // _success is set only after filling, so an early return above leaves the next call free
        // to try again.
        RefreshItem();
        LoopScrollView.SetDelegate(OnItemChange);
        _items[0].Invoke_Click();
        _success = true;
    }

    private void RefreshItem()
    {
        // An empty list leaves the items untouched and skips the reposition.
        if (ProxyUser.Instance.RecServerList.serverlist.Count == 0)
        {
            return;
        }

        LoopScrollView.UpdateListItem(ProxyUser.Instance.RecServerList.serverlist.Count);
        for (int i = 0; i < ProxyUser.Instance.RecServerList.serverlist.Count; i++ )
        {
            // Fills only as many loop items as exist; extra servers are shown later through
            // OnItemChange as the view scrolls.
            if (i <= _loopItems.Count - 1 && ProxyUser.Instance.RecServerList.serverlist.Count - 1 >= i)
            {
                _loopItems[i].SetData(ProxyUser.Instance.RecServerList.serverlist[i]);
                _loopItems[i].gameObject.SetActive(true);
            }
        }
        ReadyReposition(true);     
    }

    private ServerItem _s;
    private void OnItemChange(GameObject scrollItem)
    {
        // The item's GameObject name is parsed as its list position, for example "5" gives the
        // sixth server; a name that is not a number makes int.Parse throw, and a position past the
        // end changes nothing.
        int index = int.Parse(scrollItem.name);
        int count = 0;
        foreach (RegServerInfo info in ProxyUser.Instance.RecServerList.serverlist)
        {
            if (count == index)
            {
                _s = scrollItem.GetComponent<ServerItem>();
                _s.SetData(info);

                if (!_s.gameObject.activeSelf)
                {
                    _s.gameObject.SetActive(true);
                }
            }
            count++;
        }
    }



    /// <summary>
    /// wrap_content在版本更新时会有异常动画,所以每次重用时需要强制复原
    /// </summary>
    private bool _getOldPos;
    /// <summary>
    /// Puts the scroll view back at its recorded position and clears the clip offset; with
    /// resetPosition it also resets the scroll and asks the grid to reposition.
    /// </summary>
    private void ReadyReposition(bool resetPosition)
    {
        Grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            Grid.repositionNow = true;
        }
    }
}
