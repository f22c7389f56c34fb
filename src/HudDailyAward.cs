/*
 * Shows a row of daily login reward items, one per entry in the week login award table, and claims
 * the reward. The items are created on the first Init and refreshed on every Init. Invoke_Get
 * sends the claim, hides the button and starts a timer; Update closes the hud once the timer
 * passes one second. A success message marks the item for the reported day, and closing the hud
 * also goes through the claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudDailyAward : HudBase {
    public Transform ItemRoot;

    public GameObject GetBtnObj;

    private List<DailyAwardItem> _items;

    /// <summary>
    /// Blocks repeated claims until the next Init resets it.
    /// </summary>
    private bool _clickGetBtn;

    private float _clickGetBtnTiming;

    /// <summary>
    /// Drives the one-second close timer in Update; cleared once the hud closes.
    /// </summary>
    private bool _clickGetBtnLogic;

    public override void Init()
    {
        base.Init();
        GetBtnObj.SetActive(true);
        _clickGetBtn = false;
        _clickGetBtnLogic = false;
        if (_items == null || _items.Count == 0)
        {
            _items = new List<DailyAwardItem>();

            for (int i = 0; i < DataManager.WeekLoginAwardData.Objects.Count; i++)
            {
                GameObject itemObj = GameRunningData.Instance.Load(ResourceType.Hud + "/Items/DailyAwardItem") as GameObject;
                DailyAwardItem item = (GameObject.Instantiate(itemObj) as GameObject).GetComponent<DailyAwardItem>();
                item.transform.parent = ItemRoot;
                item.transform.localScale = Vector3.one;
                // Items are spaced 106 units apart along x, in table order.
                item.transform.localPosition = new Vector3(106 * i, 0, 0);
                item.Init(DataManager.WeekLoginAwardData.Objects[i]);
                _items.Add(item);
            }
        }

        //刷新数据
        for(int i = 0; i< _items.Count; i++)
        {
            _items[i].SetData();
        }

    }
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GET_WEEK_DAILY_REWARD_SUCCESS.ToString(), OnGetWeekDailyRewardSuccess);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GET_WEEK_DAILY_REWARD_SUCCESS.ToString(), OnGetWeekDailyRewardSuccess);
    }

    //点击领取
    public void Invoke_Get()
    {
        // A second click, or a close after a click, is ignored.
        if (_clickGetBtn)
        {
            return;
        }
        ProxyUser.Instance.ReqGetWeekDailyReward();
        GetBtnObj.SetActive(false);
        _clickGetBtn = true;
        _clickGetBtnLogic = true;
        _clickGetBtnTiming = 0;
    }
    private void OnGetWeekDailyRewardSuccess(int dayth)
    {
        // Marks every item whose day matches the day reported by the server.
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].Data.Dayth == dayth)
            {
                _items[i].OnGetReward();
            }
        }
    }

    //直接关闭会创角
    public override void Invoke_Close()
    {
        // The close button claims instead of closing; the hud then closes through the timer.
        Invoke_Get();
    }

    public override void Update()
    {
        base.Update();
        if (_clickGetBtnLogic)
        {
            // Frame times add up until they pass one second, then the hud closes and the timer
            // stops.
            _clickGetBtnTiming += Time.deltaTime;
            if (_clickGetBtnTiming > 1)
            {
                HudManager.Instance.CloseHud(HudType, true);
                _clickGetBtnLogic = false;
            }
        }
    }
}
