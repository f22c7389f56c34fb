/*
 * Runs a mopping batch on a timer, then reports it to the server. Invoke_StartMopping checks TiLi
 * and elite limits, chooses whether to stop once the wanted item is reached, and sets IsMopping.
 * Update calls MoppingLogic every frame, and MoppingLogic fires TriggerStartMopping each time the
 * timer reaches 0.8 seconds. Each trigger rolls one run's rewards, adds them to the temporary and
 * total dictionaries, fills the next result row and scrolls the list. After the last run it
 * schedules MoppingComplete, which sends ReqPassLevel with the totals and the run count.
 * ReqSuccessCallback reloads the HUD data, opens the complete HUD and clears ReqLevelReward so a
 * new batch can start.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoppingRunningPanel : MonoBehaviour
{
    HudMopping _manager;
    public UILabel ItemNeedLbl;
    public GameObject ItemRoot;
    public GameObject MoppingItemsOffset;
    /// <summary>
    /// Icon for the wanted item, created on the first UpdateUI that has item data and then reused.
    /// </summary>
    NewItem Item;
    public UIToggle MoppingMultiplyToggle;
    /// <summary>
    /// 扫荡结果
    /// </summary>
    public List<MoppingResultItem> MoppingResultItems;

    public UILabel TiLiZhiLbl;
    public UILabel MoppingMultiplyLbl;
    /// <summary>
    /// 扫荡类型（使用足够的数量停止，普通刷法）
    /// </summary>
    private MoppingType _moppingType;

    /// <summary>
    /// 临时扫荡获取（key是物品id）
    /// </summary>
    private Dictionary<int, int> _tempMoppingItems;

    /// <summary>
    /// 临时扫荡获取（key是物品id）
    /// </summary>
    public Dictionary<int, int> TempMoppingItems
    {
        get { return _tempMoppingItems; }
    }

    /// <summary>
    /// Returns 0 for ids not gained yet. Both panels add this to the bag count so the shown
    /// progress includes gains from the current batch, which are cleared in MoppingComplete. Init
    /// must run first because it creates the dictionary.
    /// </summary>
    public int GetTempMoppingItems(int itemId)
    {
        if (!_tempMoppingItems.ContainsKey(itemId))
        {
            return 0;
        }
        return _tempMoppingItems[itemId];
    }

    /// <summary>
    /// 当前扫荡的索引
    /// </summary>
    private int _curMoppingIndex;
    /// <summary>
    /// 奖励数据
    /// </summary>
    private Dictionary<int, int> _rewardRewards = new Dictionary<int, int>();

    /// <summary>
    /// 扫货的时间间隔
    /// </summary>
    private float _moppingInterval = 0.8f;

    /// <summary>
    /// 扫货计时器
    /// </summary>
    private float _moppingTiming;

    /// <summary>
    /// 扫荡完成逻辑
    /// </summary>
    private bool _moppingCompleteLogic;
    /// <summary>
    /// True from the moment MoppingComplete is scheduled until it runs. HudMopping.Invoke_Close
    /// does not close during that window, and SetMoppingTimeEnd does nothing.
    /// </summary>
    public bool MoppingCompleteLogic
    {
        get { return _moppingCompleteLogic; }
    }

    /// <summary>
    /// Resets all batch state, hides every result row, cancels both pending named invokes and puts
    /// the scroll offset back to zero.
    /// </summary>
    public void Init(HudMopping manager)
    {
        _manager = manager;
        _tempMoppingItems = new Dictionary<int, int>();
        _curMoppingIndex = 0;
        foreach (var item in MoppingResultItems)
        {
            item.Init(this);
            item.gameObject.SetActive(false);
        }
        this.MoppingItemsOffset.transform.localPosition = Vector3.zero;
        this.MoppingMultiplyToggle.value = _manager.MoppingMultiply;
        _rewardRewards.Clear();
        CancelInvoke("MoppingComplete");
        CancelInvoke("CloseWhenMopEliteLevel");
        _moppingCompleteLogic = false;

    }
 
    /// <summary>
    /// 扫荡逻辑
    /// </summary>
    private void Update()
    {
        // Drives the run timer every frame while the panel is active.
        MoppingLogic();
    }

    public void UpdateUI()
    {
        // A count of 0 shows the exhausted label instead of the run count.
        if (_manager.CanMoppingNum != 0)
        {
            this.MoppingMultiplyLbl.text = "扫荡 [ffff00]" + _manager.CanMoppingNum.ToString() + "[-] 次";
        }
        else
        {
            this.MoppingMultiplyLbl.text = "次数耗尽";
        }
        if (_manager.ItemData == null)
        {
            ItemNeedLbl.gameObject.SetActive(false);
            if (Item != null)
            {
                Item.gameObject.SetActive(false);
            }
        }
        else
        {
            //当前是否满足
            int curNum = Common.GetItemNumber(_manager.ItemData.ID) + _manager.MoppingRunningPanel.GetTempMoppingItems(_manager.ItemData.ID);
            ItemNeedLbl.gameObject.SetActive(true);
            if (curNum >= _manager.NeedItemNumber)
            {
                ItemNeedLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)_manager.ItemData.ItemQuality) + _manager.ItemData.Name + "[-]" + "[ffff00]已足够[-]";
            }
            else
            {
                ItemNeedLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)_manager.ItemData.ItemQuality) + _manager.ItemData.Name + "[-]" + "[ffff00]还差" + (_manager.NeedItemNumber - curNum) + "个[-]";
            }
            // A need of 0 hides the label, even though its text was just set.
            if (_manager.NeedItemNumber == 0)
            {
                ItemNeedLbl.gameObject.SetActive(false);
            }
            if (Item == null)
            {
                Item = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(
                    ResourceType.Hud + "/Items/Item", 0))).GetComponent<NewItem>();
            }
            Item.transform.parent = ItemRoot.transform;
            Item.transform.localPosition = Vector3.zero;
            Item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            Item.m_alignment = AlignMentType.OnlyPic;
            Item.gameObject.SetActive(true);
            Item.Init(_manager.ItemData.ID, curNum, false);
        }

        UpdateTiLiZhi();
    }

    /// <summary>
    /// 开始扫荡
    /// </summary>
    public void Invoke_StartMopping()
    {
        // 体力值判断
        int totalNeedTiLi = 0;
        // Uses the same TiLi cost rule as BeginMoppingPanel: one run's cost × remaining runs, or
        // one run's cost when the count is 0.
        if (_manager.MoppingMultiply)
        {
            totalNeedTiLi = _manager.LevelData.CostTiLi * _manager.CanMoppingNum;
            if (_manager.CanMoppingNum == 0)
            {
                totalNeedTiLi = _manager.LevelData.CostTiLi;
            }
        }
        else
        {
            totalNeedTiLi = _manager.LevelData.CostTiLi;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.TiLi < totalNeedTiLi)
        {
            HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
            hudBuyTips.SetData(VipRefreshType.TiLiRefresh, string.Empty, null, new Callback(Invoke_StartMopping), null);
            return;
        }
        else if (_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel && _manager.CanMoppingNum <= 0)
        {
            HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
            hudBuyTips.SetData(VipRefreshType.EliteBattleRefresh, _manager.LevelData.Id.ToString(), null, new Callback(Invoke_StartMopping), null);
            return;
        }

        // The checks above still run first, so the buy tips can open even while a batch is in
        // progress.
        if (_manager.IsMopping || _manager.ReqLevelReward)
        {
            return;
        }
        foreach (var item in MoppingResultItems)
        {
            item.gameObject.SetActive(false);
        }
        // 进行扫荡逻辑
        int curNumber = 0;//背包已有数量
        // Counts only the bag here, not temporary gains, which are empty between batches.
        if (_manager.ItemData != null) {
            curNumber = Common.GetItemNumber(_manager.ItemData.ID);
        }
        // 如果背包已有数量大于0，且数量足够
        if (_manager.NeedItemNumber <= curNumber && _manager.NeedItemNumber!=0)
        {
            // Stop-when-enough is chosen only when a need is set and the bag falls short, e.g.
            // need 10 with 4 owned. A need of 0, or a bag that already has enough, gives a normal
            // batch.
            _moppingType = MoppingType.MoppingNormal;
        }
        else if(_manager.NeedItemNumber == 0)
        {
            _moppingType = MoppingType.MoppingNormal;
        }
        else if (_manager.NeedItemNumber > curNumber)
        {
            _moppingType = MoppingType.MoppingCanStopWhenEnough;
        }
        // Presetting the timer to the interval fires the first run on the next frame instead of
        // after 0.8 seconds.
        _moppingTiming = _moppingInterval;
        // Kills any running scroll tween before snapping the offset back, so an old tween cannot
        // move it afterwards.
        MoppingItemsOffset.transform.transform.DOKill(false);
        this.MoppingItemsOffset.transform.transform.localPosition = Vector3.zero;
        _manager.IsMopping = true;
    }
    /// <summary>
    /// Makes the next run fire on the next frame, unless completion is already scheduled.
    /// </summary>
    public void SetMoppingTimeEnd()
    {
        if (_moppingCompleteLogic)
        {
            return;
        }
        _moppingTiming = _moppingInterval;
    }
    /// <summary>
    /// 设置一次扫荡
    /// </summary>
    public void TriggerStartMopping()
    {
        // Rewards with the same id are summed, e.g. two entries for id 7 with 1 and 2 become 3.
        Dictionary<int, int> item = new Dictionary<int, int>();
        List<LevelRewardItemData> temp = Common.GetLevelPassReward(_manager.LevelData.Id, false, true);
        for (int i = 0; i < temp.Count; i++)
        {
            if (!item.ContainsKey(temp[i].ItemId))
            {
                item.Add(temp[i].ItemId, 0);
            }
            item[temp[i].ItemId] += temp[i].ItemNum;
        }
        // The temporary totals feed the progress display and are cleared at completion. The totals
        // in _rewardRewards are sent to the server and cleared only after the request succeeds.
        foreach (var itemm in item)
        {
            if (!_tempMoppingItems.ContainsKey(itemm.Key))
            {
                _tempMoppingItems.Add(itemm.Key, 0);
            }
            _tempMoppingItems[itemm.Key] += itemm.Value;
        }
        foreach (var itemm in item)
        {
            if (!_rewardRewards.ContainsKey(itemm.Key))
            {
                _rewardRewards.Add(itemm.Key, 0);
            }
            _rewardRewards[itemm.Key] += itemm.Value;
        }
        // Run n fills row n - 1 and is labelled n; the row is reused through
        // MoppingResultItem.SetData.
        MoppingResultItems[_curMoppingIndex].SetData(_curMoppingIndex+1, item);
        MoppingResultItems[_curMoppingIndex].gameObject.SetActive(true);
        // Scrolling starts at the third run. The offset moves over 0.5 seconds to minus the
        // previous row's y, e.g. rows at y 0, -100 and -200 move the offset to 100 at index 2.
        if (_curMoppingIndex > 1)
        {
            float distance = -MoppingResultItems[_curMoppingIndex - 1].transform.localPosition.y;
            MoppingItemsOffset.transform.transform.DOLocalMoveY(distance,0.5f);
        }
        _curMoppingIndex++;
        // Restarts the timer, so the next run comes another 0.8 seconds later.
        _moppingTiming = 0;
        // Stop-when-enough can set completion here; the count checks below then skip scheduling
        // MoppingComplete again.
        if (_moppingType==MoppingType.MoppingCanStopWhenEnough)
        {
            int curNumber = Common.GetItemNumber(_manager.ItemData.ID) + GetTempMoppingItems(_manager.ItemData.ID);
            if (curNumber >= _manager.NeedItemNumber)
            {
                _moppingCompleteLogic = true;
                Invoke("MoppingComplete", 0.5f);
            }
        }
        _manager.UpdateUI();
        AudioManager.PlaySound(AudioManager.SelectFilePath_1, 0.1f, 1f);
        // With multiply on, the batch stops once the run count reaches CanMoppingNum, e.g. after
        // run 5 of 5 the index is 5 > 4. A count of 0 stops after one run (1 > -1). With multiply
        // off, one run ends the batch.
        if (!_moppingCompleteLogic && _manager.MoppingMultiply && _curMoppingIndex > _manager.CanMoppingNum-1)
        {
            _moppingCompleteLogic = true;
            Invoke("MoppingComplete",0.5f);
            return;
        }
        if (!_moppingCompleteLogic && !_manager.MoppingMultiply && _curMoppingIndex >= 1)
        {
            _moppingCompleteLogic = true;
            Invoke("MoppingComplete", 0.5f);
            return;
        }
    }

    /// <summary>
    /// 扫荡逻辑
    /// </summary>
    public void MoppingLogic()
    {
        // The timer advances only while a batch is running and no reward request is pending.
        if (_manager.IsMopping && !_manager.ReqLevelReward)
        {
            //扫荡逻辑
            _moppingTiming += Time.deltaTime;
            if (_moppingTiming >= _moppingInterval)
            {
                TriggerStartMopping();
            }
        }
        
    }

    public void MoppingComplete()
    {
        // IsMopping is cleared and ReqLevelReward is set before the request, so the timer stops
        // and no new batch can start until the reply arrives.
        _moppingCompleteLogic = false;
        _moppingTiming = 0;
        _manager.IsMopping = false;
        _tempMoppingItems.Clear();
        _manager.ReqLevelReward = true;
        //发送扫荡请求
        ProxyUser.Instance.ReqPassLevel(_manager.LevelData.Id, _manager.LevelStarConditionTypes, _rewardRewards, new Callback(ReqSuccessCallback), this._curMoppingIndex,0,true);
        _curMoppingIndex = 0;
        
    }

    public void ReqSuccessCallback()
    {
        // SetData recomputes the remaining runs and drops and redraws both panels. ReqLevelReward
        // and the reward totals are cleared only after that.
        _manager.SetData(_manager.ItemId, _manager.NeedItemNumber, _manager.LevelData);
        this.UpdateUI();
        HudManager.Instance.OpenHud(HudType.HudMoppingComplete,false);
        this._manager.ReqLevelReward = false;
        _rewardRewards.Clear();
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void Open()
    {
        // Syncs the toggle in case the flag changed on the other panel.
        this.MoppingMultiplyToggle.value = _manager.MoppingMultiply;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 继续扫荡
    /// </summary>
    public void Invoke_ContinueMopping()
    {
        //根据状态检查是否重新开始
        if (_manager.IsMopping || _manager.ReqLevelReward)
        {
            // While a batch is running or a reply is pending, Continue only hurries the next run.
            SetMoppingTimeEnd();
            return;
        }
        // This elite check compares the stage's PassCount with PassLimit directly, rather than
        // using CanMoppingNum.
        if (_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel && ProxyUser.Instance.RecLogin.UserInfo.Stage[_manager.LevelData.Id].PassCount >= _manager.LevelData.PassLimit)
        {
            HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
            hudBuyTips.SetData(VipRefreshType.EliteBattleRefresh, _manager.LevelData.Id.ToString(), null, new Callback(Invoke_ContinueMopping), null);
            return;
        }
        Invoke_StartMopping();
    }

    public void Invoke_ChangeToggleValue()
    {
        _manager.MoppingMultiply = MoppingMultiplyToggle.value;
    }

    public void Invoke_BuyTiLi()
    {
        HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
        // No callback here, so nothing starts after a purchase.
        hudBuyTips.SetData(VipRefreshType.TiLiRefresh, string.Empty, null, null, null);
    }

    public void UpdateTiLiZhi()
    {
        TiLiZhiLbl.text = ProxyUser.Instance.RecLogin.UserInfo.TiLi + "/" + Common.GetTiLiMaxValue();
    }
}
