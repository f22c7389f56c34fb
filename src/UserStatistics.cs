/*
 * Keeps daily-task progress counters in PlayerPrefs under keys starting with "DVal_".
 * AddStatistics finds the task for a statistic type, adds to or replaces its stored count, and
 * broadcasts ADD_STATISTICS when the task exists and the value changed; GetStatistics reads a
 * task's count back.
 */
using UnityEngine;
/// <summary>
/// 用户统计类 主要用于统计数据类型的达成
/// </summary>
public class UserStatistics
{
    public UserStatistics()
    {

    }

    public void Init()
    {
    }

    public void AddListener()
    {
    }

    public void ReleaseListener()
    {

    }

    /// <summary>
    /// Normal tasks are keyed by task id and others by Common.GetDailyTaskKey with false; a null
    /// task reads as 0.
    /// </summary>
    public int GetStatistics(DailyTaskData dailyTaskData)
    {
        if (dailyTaskData != null)
        {
            if (dailyTaskData.TaskAchieveType == TaskAchieveType.Normal)
            {
                return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.DVal + "_" + dailyTaskData.Id);
            }
            else
            {
                return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.DVal + "_" + Common.GetDailyTaskKey(dailyTaskData,false));
            }
        }

        return 0;
    }

    /// <summary>
    /// 根据类型 玩家的某些行为 
    /// 都会进行当前统计的改变
    /// 统计有的时候是会根据值进行累加的
    /// 有的时候是直接根据设置值的
    /// </summary>
    public void AddStatistics(UserStatisticsType type, int addCount = 0, int param2 = 0, TaskAchieveType taskAchieveType = TaskAchieveType.Normal, bool setFixValue = false)
    {
        DailyTaskData data = DataManager.GetDailyTaskDataById((int)type, taskAchieveType, param2, -1);
        int sourceCount = GetStatistics(data);
        int finalCount = sourceCount;

        if (setFixValue)
        {
            finalCount = addCount;
        }
        else
        {
            finalCount += addCount;
        }

        // An unchanged value writes nothing and sends no broadcast. For example, with 3 stored,
        // adding 2 stores 5, while setFixValue with 3 returns here.
        if (sourceCount == finalCount)
        {
            return;
        }

        if (data != null)
        {
            if (data.TaskAchieveType == TaskAchieveType.Normal)
            {
                PlayerPrefsUtil.SetInt(PlayerPrefsEnum.DVal + "_" + (int) type, finalCount);
            }
            else
            {
                PlayerPrefsUtil.SetInt(PlayerPrefsEnum.DVal + "_" + Common.GetDailyTaskKey(data,false), finalCount);
            }

            //发送统计值改变
            Broadcast.BroadcastMsg.Instance.Broadcast<UserStatisticsType>(MSG_HUD.ADD_STATISTICS.ToString(), type);
        }
    }

    public void Log()
    {
    }
}
