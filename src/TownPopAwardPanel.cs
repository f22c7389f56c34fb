/*
 * Lays out the town's pop-up award items and a Q_YangGuo item on the main HUD. Init builds the
 * three award items once (no gift, lottery, gift bag, in that order), then RandomInitPos draws
 * LimitedItemNum distinct anchors from _townPopAwardItemsPoss and item i is parented to drawn
 * anchor i. Refresh, run on server-control and nest-panel broadcasts, repeats the data update and
 * random placement and re-inits Q_YangGuo. _firstInit is shared by Init, UpdateUI and InitQYangGuo
 * and is true only while the Q_YangGuo instance has not been created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TownPopAwardPanel : MonoBehaviour {
    private bool _firstInit;
    public List<GameObject> _townPopAwardItemsPoss;
    public List<Transform> _poss;
    private List<TownPopAwardItem> _townPopAwardItems ;
    private List<GameObject> _templist = new List<GameObject>();
    private HudMain _manager;
    public Transform QYangGuoPos;
    public GameObject SX_QRole;
    public int LimitedItemNum = 3;
    private QYangGuoItem _YangGuoItem;
	
	public void Init(HudMain manager)
	{
		_manager = manager;
	    _firstInit = _YangGuoItem == null;
        // The three items are created once per panel; later Init calls reuse them and only place
        // them again.
        if (_townPopAwardItems == null)
        {
            _townPopAwardItems = new List<TownPopAwardItem>();
            var noAward = InstantiateItem();
            noAward.TownPopAwardType = TownPopAwardType.NoGift;
            _townPopAwardItems.Add(noAward);

            var lotteryAward = InstantiateItem();
            lotteryAward.TownPopAwardType = TownPopAwardType.Lottery;
            _townPopAwardItems.Add(lotteryAward);

            var giftbagAward = InstantiateItem();
            giftbagAward.TownPopAwardType = TownPopAwardType.GifgBag;
            _townPopAwardItems.Add(giftbagAward);            
        }

        RandomInitPos();

        for (var i = 0; i < _townPopAwardItems.Count; i ++)
        {
            // Item i goes to drawn anchor i; items with no anchor are hidden, so a LimitedItemNum
            // of 2 hides the gift-bag item.
            if (i < _poss.Count)
            {
                _townPopAwardItems[i].transform.parent = _poss[i];
                _townPopAwardItems[i].transform.localPosition = Vector3.zero;
                _townPopAwardItems[i].transform.localScale = Vector3.one;
                _townPopAwardItems[i].SetData();
                _townPopAwardItems[i].gameObject.SetActive(true);
            }
            else
            {
                _townPopAwardItems[i].gameObject.SetActive(false);
            }
        }
        // Anchors, and the items under them, are visible only once the LoveSystem is unlocked.
        for (int i = 0; i < _townPopAwardItemsPoss.Count; i++)
        {
            _townPopAwardItemsPoss[i].SetActive(SystemUtil.IsUnlockSystem(SystemType.LoveSystem));
        }

        InitQYangGuo();

        // Init hides SX_QRole; Refresh later shows it only while the LoveSystem is locked.
        SX_QRole.SetActive(false);
	}

    public void AddListener()
    {        
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.AddListener<byte>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<byte>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);
    }

    public void UpdateUI()
    {
        // ONLY_SHOW_MAIN triggers a refresh only before Q_YangGuo exists; afterwards this does
        // nothing.
        if (_firstInit)
        {                        
            Refresh();
        }
    }

    public TownPopAwardItem InstantiateItem()
    {
        return ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/Items/TownPopAwardItem") as GameObject)).GetComponent<TownPopAwardItem>();
    }

    public List<Transform> RandomInitPos()
    {
        _templist.Clear();
        // _poss is the list items are parented to, so it is rebuilt from scratch on each call.
        _poss.Clear();

        foreach (var temp in _townPopAwardItemsPoss)
        {
            _templist.Add(temp);
        }

        // Draws without replacement: each pick removes its anchor from the working copy, so 5
        // candidates and LimitedItemNum 3 pick from ranges of 5, 4 and 3 and yield 3 different
        // anchors. LimitedItemNum must not exceed the candidate count, or indexing the emptied
        // copy throws.
        for (int i = 0; i < LimitedItemNum; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, _templist.Count);
            _poss.Add(_templist[randomIndex].transform);
            _templist.RemoveAt(randomIndex);
        }

        return _poss;
    }

    void OnGetNewCard(byte cardId)
    {
        // The card id is not used; every item's data is refreshed. Init must have created the
        // items first, since there is no null check here.
        for (int i = 0; i < _townPopAwardItems.Count; i++)
        {
            _townPopAwardItems[i].SetData();
        }
    }

    void Refresh()
    {
        if (_townPopAwardItems != null)
        {
            for (int i = 0; i < _townPopAwardItems.Count; i++)
            {
                _townPopAwardItems[i].SetData();
            }
        }
        // ResetItemPos calls SetData again and draws new anchors, so each Refresh also reshuffles
        // the items.
        ResetItemPos();
        InitQYangGuo();
        SX_QRole.SetActive(!SystemUtil.IsUnlockSystem(SystemType.LoveSystem));
    }

    void ResetItemPos()
    {
        if (_townPopAwardItems == null)
        {
            return;
        }

        RandomInitPos();

        for (var i = 0; i < _townPopAwardItems.Count; i++)
        {
            if (i < _poss.Count)
            {
                _townPopAwardItems[i].transform.parent = _poss[i];
                _townPopAwardItems[i].transform.localPosition = Vector3.zero;
                _townPopAwardItems[i].transform.localScale = Vector3.one;
                _townPopAwardItems[i].SetData();
                _townPopAwardItems[i].gameObject.SetActive(true);
            }
            else
            {
                _townPopAwardItems[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < _townPopAwardItemsPoss.Count; i++)
        {
            _townPopAwardItemsPoss[i].SetActive(SystemUtil.IsUnlockSystem(SystemType.LoveSystem));
        }

    }


	public void Invoke_SX_QROLE() {
		// Integer Random.Range excludes its upper bound, so index is 4, 5 or 6 and the plot id is
		// 91234, 91235 or 91236.
		var index = UnityEngine.Random.Range(4, 7);
		string strAddInfo = "9123" + index;
        PlotManager.Instance.TriggerPlot(int.Parse(strAddInfo), new Callback(ClickSXPlotCallback));
    }
	public void ClickSXPlotCallback()
	{
		HudManager.Instance.OpenHud(HudType.HudLove);
	}

    public void InitQYangGuo()
    {
        if (_firstInit)
        {
            // The first call builds the item under QYangGuoPos at 0.6 scale and clears _firstInit;
            // later calls only re-run Init on it.
            _YangGuoItem = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/Items/Q_YangGuo") as GameObject)).GetComponent<QYangGuoItem>();
            _YangGuoItem.transform.parent = QYangGuoPos;
            _YangGuoItem.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _YangGuoItem.transform.localPosition = Vector3.zero;
            _YangGuoItem.Init();
            _firstInit = false;
        }
        else
        {
            if (_YangGuoItem != null)
            {
                _YangGuoItem.Init();
            }
        }
    }



	
}
