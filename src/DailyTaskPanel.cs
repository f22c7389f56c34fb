/*
 * Lists the tasks of one DailyTaskType as a horizontal row of items. The first Init loads the task
 * data, sorts it by Level from high to low and instantiates one item per task. Every Init then
 * refreshes the items, groups them by state, places them 160 units apart and resets the scroll
 * view 0.1 seconds later. A finished-task broadcast regroups the items and slides them into place,
 * and an added-statistics broadcast reruns Init. AddListener and ReleaseListener must be called as
 * a pair.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyTaskPanel : MonoBehaviour {
    public UIGrid TaskItemsRoot;

    private List<TaskItem> _taskItems;

    public UIScrollView ScrollView;

    public DailyTaskActiveValuePanel DailyTaskActiveValuePanel;

    public DailyTaskType DailyTaskType = global::DailyTaskType.MeiRiTask;

    public string ItemName = "DailyTaskItem";

    public void Init(HudHuoDong manager)
    {
        // Items are built only once, and later calls reuse them. If the data is empty the list
        // stays empty, so the next Init tries loading again.
        if (_taskItems == null || _taskItems.Count == 0)
        {
            _taskItems = new List<TaskItem>();
            List<DailyTaskData> datas = new List<DailyTaskData>();
            TaskManager.Instance.GetTaskDatasByType(DailyTaskType, ref datas);
            DailyTaskData tempData = null;

            // Exchange sort that puts higher Level first. Levels [1,3,2] become [3,1,2] at i=0,
            // then [3,2,1] at i=1.
            for (int i = 0; i < datas.Count; i++)
            {
                for (int j = i; j < datas.Count; j++) 
                {
                    if (datas[i].Level < datas[j].Level)
                    {
                        tempData = datas[i];
                        datas[i] = datas[j];
                        datas[j] = tempData;
                    }
                }
            }

            for (int i = 0; i < datas.Count; i++)
            {
                // The prefab path comes from ResourceType.Hud, "/Items/" and ItemName, and
                // ItemName can be set per panel.
                TaskItem taskItem = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/" + ItemName) as GameObject) as GameObject).GetComponent<TaskItem>();
                taskItem.transform.parent = TaskItemsRoot.transform;
                taskItem.transform.localScale = Vector3.one;
                // Items stay inactive until the loop below places and shows them.
                taskItem.gameObject.SetActive(false);
                taskItem.Init(ScrollView, datas[i]);
                taskItem.gameObject.SetActive(false);
                _taskItems.Add(taskItem);
            }
        }

        // Grouping runs before placement, so each index follows the grouped order. An item that
        // UpdateUI drops is not shown here.
        UpdateUI();
        for (int i = 0; i < _taskItems.Count; i++)
        {
            _taskItems[i].gameObject.SetActive(true);
            // For example, the third item in the grouped order (i=2) sits at x=320.
            _taskItems[i].transform.localPosition = new Vector3(160 * i, 0.00f, 0.00f);
        }

        if (DailyTaskActiveValuePanel != null)
        {
            DailyTaskActiveValuePanel.Init();
        }

        // Cancelling first means repeated Init calls within 0.1 seconds leave only one pending
        // reset.
        CancelInvoke("ResetPosition");
        Invoke("ResetPosition", 0.10f);
    }

    public void AddListener()
    {
        if (DailyTaskActiveValuePanel != null)
        {
            DailyTaskActiveValuePanel.AddListener();
        }
        Broadcast.BroadcastMsg.Instance.AddListener<DailyTaskData>("FINISH_TASK_FLAG", OnFinishTaskFlag);
        Broadcast.BroadcastMsg.Instance.AddListener<UserStatisticsType>("ADD_STATISTICS", OnAddStatistics);
    }

    public void ReleaseListener()
    {
        if (DailyTaskActiveValuePanel != null)
        {
            DailyTaskActiveValuePanel.ReleaseListener();
        }
        Broadcast.BroadcastMsg.Instance.ReleaseListener<DailyTaskData>("FINISH_TASK_FLAG", OnFinishTaskFlag);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<UserStatisticsType>("ADD_STATISTICS", OnAddStatistics);
    }

    /// <summary>
    /// Re-sorts items into three groups in this order: CanGet, NeedToDo, HasGet. Order inside
    /// each group is kept, and an item with any other state is dropped from the list.
    /// </summary>
    private void UpdateUI()
    {
        // Each item refreshes its state before the grouping below reads TaskItemStateType.
        for (int i = 0; i < _taskItems.Count; i++)
        {
            _taskItems[i].SetData();
        }

        List<TaskItem> tempList1 = new List<TaskItem>();
        List<TaskItem> tempList2 = new List<TaskItem>();
        List<TaskItem> tempList3 = new List<TaskItem>();
        for (int i = 0; i < _taskItems.Count; i++)
        {
            if (_taskItems[i].TaskItemStateType == TaskItemStateType.CanGet)
            {
                tempList1.Add(_taskItems[i]);
            }
            else if (_taskItems[i].TaskItemStateType == TaskItemStateType.NeedToDo)
            {
                tempList2.Add(_taskItems[i]);
            }
            else if (_taskItems[i].TaskItemStateType == TaskItemStateType.HasGet)
            {
                tempList3.Add(_taskItems[i]);
            }
        }

        // A new list replaces the old one, so a dropped item stays out of every later call as
        // well.
        _taskItems = new List<TaskItem>();
        _taskItems.AddRange(tempList1);
        _taskItems.AddRange(tempList2);
        _taskItems.AddRange(tempList3);
    }

    private void OnFinishTaskFlag(DailyTaskData dailyTaskData)
    {
        UpdateUI();
        for (int i = 0; i < _taskItems.Count; i++)
        {
            // Uses the same 160-unit spacing as Init, but moves the items instead of snapping
            // them.
            _taskItems[i].MoveTo(160 * i);
            _taskItems[i].gameObject.SetActive(true);
        }
        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1);
    }

    private void OnAddStatistics(UserStatisticsType type)
    {
        // Init never reads its manager argument, so passing null is harmless.
        Init(null);
    }

    private void ResetPosition()
    {
        ScrollView.ResetPosition();
    }
}
