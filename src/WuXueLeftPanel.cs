/// <summary>
/// 武学左边列表UI
/// </summary>
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Scrollable list of every martial-arts row, grouped as equipped, owned, unlockable and locked. It
/// uses centre-snap scrolling and has up and down arrow buttons.
/// </summary>
public class WuXueLeftPanel : MonoBehaviour
{
    /// <summary>
    /// Holds the rows in display order after Sort. Each row's GameObject name equals its index in
    /// this list, and the centering code relies on that.
    /// </summary>
    public List<WuXueItem> WuXueItems;
    public GameObject WuXueItemsGrid;
    public UIScrollView ScrollView;
    public UICenterOnChild UICenter;
    public GameObject UpBtn;
    public GameObject DownBtn;

    #region 排列武学项
    /// <summary>
    /// 已装备的
    /// </summary>
    public List<WuXueItem> _hasEquips;
    /// <summary>
    /// 已拥有的
    /// </summary>
    public List<WuXueItem> _has;
    /// <summary>
    /// 未拥有的
    /// </summary>
    public List<WuXueItem> _noHas;
    /// <summary>
    /// 可解锁
    /// </summary>
    public List<WuXueItem> _canUnlocks;
    /// <summary>
    /// 不可解锁
    /// </summary>
    public List<WuXueItem> _canNotUnlocks;
    #endregion

    /// <summary>
    /// Row most recently centred, or aimed at by an arrow button. UpdateUpDownDisplay reads it and
    /// does nothing while it is null.
    /// </summary>
    private Transform _target;

    /// <summary>
    /// 初始化武学左边列表
    /// </summary>
    /// <param name="manager"></param>
    public void Init(HudWuXue manager)
    {
        // UICenterOnChild reports each newly centred row to OnCenterCallback, which updates the
        // arrows and snaps away from the ends.
        UICenter.onCenter = OnCenterCallback;
        UICenter.onFinished = OnCenterCompleteCallback;

        // Rows are created only when the list is empty, which is the first Init. Later Inits reuse
        // the existing rows and only reload their data.
        if (WuXueItems == null || WuXueItems.Count == 0)
        {
            int index = 0;

            // Creates one row per config dictionary entry, in the dictionary's enumeration order;
            // Sort reorders them afterwards.
            foreach (KeyValuePair<int, List<WuGongData>> wuGongConfig in DataManager.WuGongDataDict)
            {
                WuXueItem wuXueitem =
                    ((GameObject)(Instantiate(
                        GameRunningData.Instance.Load(ResourceType.Hud + "/Items/WuXueItem"))))
                    .GetComponent<WuXueItem>();

                wuXueitem.transform.parent = WuXueItemsGrid.transform;
                wuXueitem.transform.localScale = new Vector3(1, 1, 1);
                // Rows are stacked downward 118 units apart, so index 3 sits at y = -354.
                wuXueitem.transform.localPosition = new Vector3(0, index * -118, 0);
                wuXueitem.Init(ScrollView);
                // Naming each row by its index lets OnCenterCallback recognise the first and last
                // rows by name.
                wuXueitem.gameObject.name = index.ToString();

                if (ProxyUser.Instance.RecLogin.UserInfo.WuGong == null)
                {
                    wuXueitem.SetData(wuGongConfig.Key, 0);
                }
                else
                {
                    //找这个武功的系列在服务器上的等级
                    bool hasData = false;
                    // The user's WuGong map is keyed by the exact owned id, with the level as its
                    // value. The first owned id in the same series wins. For example, owned id
                    // 10203 matches config key 10201 because both give 102, so the row shows the
                    // owned step.
                    foreach (KeyValuePair<int, int> wugongRec in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
                    {
                        if ((wugongRec.Key / 100) == (wuGongConfig.Key / 100))//武功Id规则去除最后2位为系列
                        {
                            wuXueitem.SetData(wugongRec.Key, wugongRec.Value);
                            hasData = true;
                            break;
                        }
                    }

                    // If nothing is owned in this series, the row shows the config key at level 0.
                    if (!hasData)
                    {
                        wuXueitem.SetData(wuGongConfig.Key, 0);
                    }
                }

                WuXueItems.Add(wuXueitem);
                index++;
            }

            // Runs after every row exists, so the row in the series of id 100 can receive guide
            // button 301.
            AddGuideBtn(100, 301);
        }
        else
        {
            // On a refresh, each row is reloaded with the owned id of its series. This loop has no
            // break, so if several owned ids share a series, the last one enumerated is applied;
            // rows with no match keep their previous data.
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong != null)
            {
                foreach (WuXueItem wuXueitem in WuXueItems)
                {
                    foreach (KeyValuePair<int, int> wugongRec in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
                    {
                        if ((wugongRec.Key / 100) == (wuXueitem.WuGongData.Id / 100))//武功Id规则去除最后2位为系列
                        {
                            wuXueitem.SetData(wugongRec.Key, wugongRec.Value);
                        }
                    }
                }
            }

        }

        // Sort also rewrites positions and names, so both the creation path and the refresh path
        // end with the final layout.
        Sort();
    }

    /// <summary>
    /// 排序
    /// </summary>
    public void Sort()
    {
        // Builds the order as equipped, then owned, then not-owned-but-unlockable, then
        // not-owned-and-locked. Each group keeps the relative order of the current list.
        List<WuXueItem> newItemList = new List<WuXueItem>();

        _hasEquips = new List<WuXueItem>();//已装备的
        _has = new List<WuXueItem>();//已拥有的
        _noHas = new List<WuXueItem>();//未拥有的
        _canUnlocks = new List<WuXueItem>();//可解锁
        _canNotUnlocks = new List<WuXueItem>();//不可解锁

        for (int i = 0; i < WuXueItems.Count; i++)
        {
            // The equipped check comes first, so a row that is both owned and equipped lands only
            // in _hasEquips. Ownership is tested by the exact id the row currently shows.
            if (ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Contains(WuXueItems[i].WuGongData.Id) == true)
            {
                _hasEquips.Add(WuXueItems[i]);
            }
            else if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(WuXueItems[i].WuGongData.Id) == true)
            {
                _has.Add(WuXueItems[i]);
            }
            else
            {
                _noHas.Add(WuXueItems[i]);
            }
        }

        //设置已装备排序
        newItemList.AddRange(_hasEquips);
        //设置已拥有排序
        newItemList.AddRange(_has);
        //未拥有的判断是否显示！显示的加入到可解锁或不可解锁列表（贪心算法）
        foreach (WuXueItem wuXueItem in _noHas)
        {
            //没有数据就跳过不显示了
            WuGongData nextStepWuGongData = DataManager.GetNextStepWuGongData(wuXueItem.WuGongData);
            // Rows with no next-step config are left out of the rebuilt list, so they are not part
            // of WuXueItems or of the repositioning below.
            if (nextStepWuGongData == null)
            {
                continue;
            }

            int hasNumber = 0;
            // The bag maps item id to count; a missing entry counts as 0.
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(nextStepWuGongData.UpgradeStepItemId2) == true)
            {
                hasNumber = ProxyUser.Instance.RecLogin.UserInfo.Bag[nextStepWuGongData.UpgradeStepItemId2];
            }

            // A row is unlockable when the bag holds at least the next step's required count of
            // item 2. Needing 10 and holding 10 is unlockable; holding 9 is locked.
            if (hasNumber >= nextStepWuGongData.UpgradeStepItemNumber2)
            {
                _canUnlocks.Add(wuXueItem);
            }
            else
            {
                _canNotUnlocks.Add(wuXueItem);
            }
        }
        //设置可解锁排序
        newItemList.AddRange(_canUnlocks);
        //设置不可解锁排序
        newItemList.AddRange(_canNotUnlocks);

        // Swapping in the new list changes indices, so positions and names are rewritten below to
        // keep name equal to index.
        WuXueItems = newItemList;

        for (int i = 0; i < WuXueItems.Count; i++)
        {
            // Same 118-unit spacing as on creation, now following the sorted order.
            WuXueItems[i].transform.localPosition = new Vector3(0, i * -118, 0);
            WuXueItems[i].gameObject.name = i.ToString();
        }
    }

    /// <summary>
    /// 选中一个武学
    /// </summary>
    /// <param name="wuGongId"></param>
    public void OnSelectWuXue(int wuGongId)
    {
        // Matches by series by dropping the last two digits, so 10203 becomes 10200. Every
        // matching row is reloaded with the exact selected id and shows its select effect; all
        // other rows hide theirs.
        for (int i = 0; i < WuXueItems.Count; i++)
        {
            if ((wuGongId / 100) * 100 == (WuXueItems[i].WuGongData.Id / 100) * 100)
            {
                WuXueItems[i].SetData(wuGongId, -1);
                WuXueItems[i].SelectFxObj.gameObject.SetActive(true);
            }
            else
            {
                WuXueItems[i].SelectFxObj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        // Sorting first puts rows in their new places before each one refreshes its own labels.
        Sort();
        foreach (WuXueItem wuXueItem in WuXueItems)
        {
            wuXueItem.UpdateUI();
        }
    }

    //选到中心
    private void OnCenterCallback(GameObject centeredObject)
    {
        // Stores the centred row before any early return, so the arrow state follows it even
        // during a drag.
        _target = centeredObject.transform;
        UpdateUpDownDisplay();

        if (WuXueItems == null || WuXueItems.Count == 0)
        {
            return;
        }

        // Skips edge correction while the pointer is pressed or has just been pressed or released,
        // so the snap does not fight the user's drag.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            return;
        }

        //最顶端
        if (centeredObject.name == "0")
        {
            // The first and last rows are not left centred once input ends. Centring row "0"
            // recentres on row 1, and with 10 rows, centring "9" recentres on row 8. This needs at
            // least two rows.
            Transform centerObj = WuXueItems[1].transform;
            UICenter.CenterOn(centerObj);
        }
        //最底端
        else if (centeredObject.name == (WuXueItems.Count - 1).ToString())
        {
            Transform centerObj = WuXueItems[WuXueItems.Count - 1 - 1].transform;
            UICenter.CenterOn(centerObj);
        }
    }

    //选到中心完成
    private void OnCenterCompleteCallback()
    {
    }

    //往上
    public void Invoke_Up()
    {
        _target = null;
        WuXueItem item = UICenter.centeredObject.GetComponent<WuXueItem>();
        // Jumps three rows up from the centred row, clamped to index 1. From 5 it goes to 2; from
        // 3 it goes to 1.
        int index = WuXueItems.IndexOf(item) - 3;
        if (index < 1)
        {
            index = 1;
        }

        _target = WuXueItems[index].transform;
        UICenter.CenterOn(_target);
    }

    //往下
    public void Invoke_Down()
    {
        _target = null;
        WuXueItem item = UICenter.centeredObject.GetComponent<WuXueItem>();
        // Jumps three rows down, clamped to the second-to-last index. With 10 rows, 6 goes to 8
        // instead of 9.
        int index = WuXueItems.IndexOf(item) + 3;
        if (index > WuXueItems.Count - 1 - 1)
        {
            index = WuXueItems.Count - 1 - 1;
        }

        _target = WuXueItems[index].transform;
        UICenter.CenterOn(_target);
    }


    /// <summary>
    /// 更新箭头显示
    /// </summary>
    public void UpdateUpDownDisplay()
    {
        if (_target == null)
        {
            return;
        }

        WuXueItem item = _target.gameObject.GetComponent<WuXueItem>();
        int index = WuXueItems.IndexOf(item);
        //顶部
        if (index <= 1)
        {
            UpBtn.SetActive(false);
            DownBtn.SetActive(true);
        }
        //底部
        else if (index >= WuXueItems.Count - 1 - 1)
        {
            UpBtn.SetActive(true);
            DownBtn.SetActive(false);
        }
        else
        {
            UpBtn.SetActive(true);
            DownBtn.SetActive(true);
        }
    }

    //重新定位
    public void Reposition()
    {
        // The reset is delayed by 0.1 s through MonoBehaviour.Invoke, which calls the method by
        // its string name, so renaming _reposition would stop it running.
        Invoke("_reposition", 0.1f);
    }
    private void _reposition()
    {
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Every row in the same series as wuXueId gets a GuideBtn, added only if absent. Repeat calls
    /// overwrite its GuideBtnId.
    /// </summary>
    public void AddGuideBtn(int wuXueId, int guideBtnId)
    {
        foreach (WuXueItem wuXueItem in WuXueItems)
        {
            if (wuXueItem.WuGongData.Id / 100 == wuXueId / 100)
            {
                GuideBtn guideBtn = wuXueItem.GetComponent<GuideBtn>();
                if (guideBtn == null)
                {
                    guideBtn = wuXueItem.gameObject.AddComponent<GuideBtn>();
                }

                guideBtn.GuideBtnId = guideBtnId;
            }
        }
    }
}
