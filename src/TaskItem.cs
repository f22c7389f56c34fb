/*
 * Displays one daily task row and acts on it. Init binds the row to its scroll view and task data,
 * creating three reward slots on first use. SetData then reads the player's progress and the
 * task's state and redraws through UpdateUI, which fills the labels, lays out up to three rewards
 * and shows one of the can-claim, go-to or done flags. A click goes through Invoke_ClickSelf: a
 * task still to do opens its target HUD via Invoke_GoTo, and a claimable one requests its rewards
 * and completion via Invoke_Get.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 任务单项
/// </summary>
public class TaskItem : MonoBehaviour
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public DailyTaskType TaskType;

    /// <summary>
    /// 标题文字
    /// </summary>
    public UILabel TitleLbl;

    /// <summary>
    /// 进度标题
    /// </summary>
    public UILabel ProgressTitleLbl;

    /// <summary>
    /// 进度文字
    /// 例如：今日累计已完成宝石消除5000次
    /// </summary>
    public UILabel ProgressLbl;

    /// <summary>
    /// 奖励物品列表
    /// </summary>
    public List<NewItem> RewardItems;

    /// <summary>
    /// 增加的任务值
    /// </summary>
    public UILabel AddActiveValueLbl;

    /// <summary>
    /// 奖励物品的父节点
    /// </summary>
    public Transform RewardItemsRoot;

    /// <summary>
    /// 可以领取的标志
    /// </summary>
    public GameObject CanGetFlag;

    /// <summary>
    /// 前往去做的标志
    /// </summary>
    public GameObject GoToFlag;

    /// <summary>
    /// 已完成的标志
    /// </summary>
    public GameObject FinishFlag;

    /// <summary>
    /// 当前状态
    /// </summary>
    public TaskItemStateType TaskItemStateType;

    /// <summary>
    /// 贴图的活跃值
    /// </summary>
    public GameObject HuoYueZhi;

    /// <summary>
    /// 任务数据
    /// </summary>
    private DailyTaskData _taskData;

    /// <summary>
    /// 当前值
    /// </summary>
    private int _curValue;

    /// <summary>
    /// 任务数据
    /// </summary>
    public DailyTaskData TaskData
    {
        get
        {
            return _taskData;
        }
    }

    /// <summary>
    /// 拖拽显示相关
    /// </summary>
    public UIDragScrollView DragScrollView;

    float _t;

    public void Init(UIScrollView scrollView, DailyTaskData taskData)
    {
        // The row itself forwards drags to the given scroll view.
        DragScrollView.scrollView = scrollView;

        _taskData = taskData;

        // Slots are created only when the list is empty, so a row that is initialised again keeps
        // its three slots.
        if (RewardItems == null || RewardItems.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject itemObj = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Item")) as GameObject;
                NewItem item = itemObj.GetComponent<NewItem>();

                item.transform.parent = RewardItemsRoot.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                item.m_alignment = AlignMentType.OnlyPicAndNum;

                //拖拽显示相关
                var comp = item.m_spritebg.gameObject.AddComponent<UIDragScrollView>();
                comp.scrollView = scrollView;

                RewardItems.Add(item);
            }
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        // Must follow Init, since both reads need _taskData.
        _curValue = ProxyUser.Instance.UserStatistics.GetStatistics(_taskData);
        TaskItemStateType = TaskManager.Instance.GetDailyTaskItemStateType(_taskData);

        UpdateUI();
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    public void UpdateUI()
    {
        TitleLbl.text = TaskManager.Instance.GetDailyTaskTitle(_taskData);
        ProgressTitleLbl.text = _taskData.ProgressTitle + ":";
        // ProgressShow is a format string with {0} as the current value and {1} as AchieveValue1.
        // For example, "{0}/{1}" with 3 and 5 gives "3/5", wrapped in NGUI colour markup.
        ProgressLbl.text = "[5bd202]" + string.Format(_taskData.ProgressShow, _curValue.ToString(), _taskData.AchieveValue1) + "[-]";
        AddActiveValueLbl.text = "+" + _taskData.RewardActiveValueNum;
        // The active-value icon is hidden when the task awards none; the +N label is set either
        // way.
        if (HuoYueZhi != null)
        {
            if (_taskData.RewardActiveValueNum == 0)
            {
                HuoYueZhi.gameObject.SetActive(false);
            }
            else
            {
                HuoYueZhi.gameObject.SetActive(true);
            }
        }

        UpdateRewardDisplay();

        // Each of these three states shows exactly one flag; any other state leaves the flags as
        // they were.
        if (TaskItemStateType == TaskItemStateType.HasGet)
        {
            CanGetFlag.SetActive(false);
            GoToFlag.SetActive(false);
            FinishFlag.SetActive(true);
        }

        if (TaskItemStateType == TaskItemStateType.NeedToDo)
        {
            CanGetFlag.SetActive(false);
            GoToFlag.SetActive(true);
            FinishFlag.SetActive(false);
        }

        if (TaskItemStateType == TaskItemStateType.CanGet)
        {
            CanGetFlag.SetActive(true);
            GoToFlag.SetActive(false);
            FinishFlag.SetActive(false);
        }
    }

    /// <summary>
    /// 更新奖励显示
    /// </summary>
    private void UpdateRewardDisplay()
    {
        // Collects the non-zero reward ids in slot order, so gaps close up: with RewardId1 at 0
        // and RewardId2 set, slot 0 shows reward 2.
        List<Vector2> rewardList = new List<Vector2>();
        if (_taskData.RewardId1 != 0)
        {
            rewardList.Add(new Vector2(_taskData.RewardId1, _taskData.RewardNum1));
        }
        if (_taskData.RewardId2 != 0)
        {
            rewardList.Add(new Vector2(_taskData.RewardId2, _taskData.RewardNum2));
        }
        if (_taskData.RewardId3 != 0)
        {
            rewardList.Add(new Vector2(_taskData.RewardId3, _taskData.RewardNum3));
        }

        // Slots beyond the reward count are hidden. With no rewards, every slot is hidden and none
        // of the layouts below applies.
        for (int i = 0; i < RewardItems.Count; i++)
        {
            if (i < rewardList.Count)
            {
                RewardItems[i].Init((int)rewardList[i].x, (int)rewardList[i].y);
                RewardItems[i].gameObject.SetActive(true);
            }
            else
            {
                RewardItems[i].gameObject.SetActive(false);
            }
        }

        //确定物品位置关系

        //只有一个物品
        if (rewardList.Count == 1)
        {
            // A single reward is enlarged to 1.3 and centred.
            RewardItems[0].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            RewardItems[0].transform.localPosition = Vector3.zero;
        }
        else if (rewardList.Count == 2)
        {
            // Two rewards sit side by side at 0.9 scale, 28 units either side of centre.
            RewardItems[0].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            RewardItems[0].transform.localPosition = new Vector3(-28f, 0, 0);

            RewardItems[1].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            RewardItems[1].transform.localPosition = new Vector3(28f, 0, 0);
        }
        else if (rewardList.Count == 3)
        {
            // Three rewards form a triangle at 0.7 scale: one above at y 19 and two below at x
            // ±22, y -23.
            RewardItems[0].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            RewardItems[0].transform.localPosition = new Vector3(0, 19, 0);

            RewardItems[1].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            RewardItems[1].transform.localPosition = new Vector3(-22f, -23, 0);

            RewardItems[2].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            RewardItems[2].transform.localPosition = new Vector3(22f, -23, 0);
        }
    }

    /// <summary>
    /// 移动
    /// </summary>
    public void MoveTo(float posX)
    {

        _t = 0.5f;
        // A half-second eased slide; y and z are forced to zero.
        transform.DOLocalMove(new Vector3(posX, 0, 0), _t).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// 去做
    /// </summary>
    public void Invoke_GoTo()
    {
        // Stays None if no HudType name equals GoToHud.
        HudType hud = HudType.None;
        foreach (HudType i in System.Enum.GetValues(typeof(HudType)))
        {
            if (i.ToString() == _taskData.GoToHud)
            {
                hud = i;
                break;
            }
        }

        // Any locked system mapped to the target HUD blocks the jump and shows its lock tip
        // instead.
        foreach (SystemType type in Common.SystemToHudsDict.Keys)
        {
            if (Common.SystemToHudsDict[type] == hud)
            {
                if (!SystemUtil.IsUnlockSystem(type))
                {
                    HudTips.Instance.PlayTip(SystemUtil.GetLockTip(type));
                    return;
                }
            }
        }

        var openHud = HudManager.Instance.OpenHud(hud);
        if (openHud != null)
        {
            // GoToParam is passed to the opened HUD; for nested HUDs the activity HUD is recorded
            // as the former HUD.
            openHud.GoTo(_taskData.GoToParam);
            if (openHud.HudLevelType == HudLevelType.Nest)
            {
                HudMain.Instance.NestCommonPanel.formerHud = HudType.HudHuoDong;
            }
        }
    }

    /// <summary>
    /// 领取
    /// </summary>
    public void Invoke_Get()
    {
        Dictionary<int, int> retItemList = new Dictionary<int, int>();
        if (_taskData.RewardActiveValueNum != 0)
        {
            // The active value goes in first under key 6, followed by up to three item rewards
            // with non-zero ids.
            retItemList.Add(6, _taskData.RewardActiveValueNum);
        }
        if (_taskData.RewardId1 != 0)
        {
            retItemList.Add(_taskData.RewardId1, _taskData.RewardNum1);
        }
        if (_taskData.RewardId2 != 0)
        {
            retItemList.Add(_taskData.RewardId2, _taskData.RewardNum2);
        }
        if (_taskData.RewardId3 != 0)
        {
            retItemList.Add(_taskData.RewardId3, _taskData.RewardNum3);
        }

        // Rewards are requested before the task is flagged as finished.
        ProxyUser.Instance.ReqAddItems(ref retItemList);
        ProxyUser.Instance.ReqFinishTaskFlag(_taskData);

        if (_taskData.DailyTaskType == DailyTaskType.ChongZhiTask)
        {
            // For recharge tasks the event label is AchieveValue1 followed by "元".
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.RMB_HuoDong, _taskData.AchieveValue1 + "元", string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 点击自己
    /// </summary>
    public void Invoke_ClickSelf()
    {
        // Clicking a claimed task does nothing.
        if (TaskItemStateType == TaskItemStateType.HasGet)
        {
        }

        if (TaskItemStateType == TaskItemStateType.NeedToDo)
        {
            Invoke_GoTo();
        }

        if (TaskItemStateType == TaskItemStateType.CanGet)
        {
            Invoke_Get();
        }
    }
}
