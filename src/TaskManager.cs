/*
 * Daily task helper reached through a lazily created singleton. It keeps NGUI colour-marked title
 * templates keyed by task id and works out each task's display state and title from DailyTaskData
 * and the user's statistics. It adds fight results to those statistics per character and grade,
 * and filters tasks by day of month. It also expands the accumulated-recharge template task, once,
 * into one task per server award tier. The methods share scratch fields, so their results are only
 * valid as return values.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskManager
{
    private static TaskManager _instance;
    /// <summary>
    /// 文本说明
    /// </summary>
    public Dictionary<int, string> TaskTitles = new Dictionary<int, string>();
    /// <summary>
    /// Scratch fields reused by GetDailyTaskItemStateType and UserStatisticsFight; they hold
    /// nothing meaningful between calls.
    /// </summary>
    private bool _tempIsGetted;
    private int _curValue1;
    private int _curValue2;
    private TaskItemStateType _tempTaskItemStateType;
    private List<byte> _tempCharacterIds = new List<byte>();

    public static TaskManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TaskManager();
                // Init runs once, right after the instance is created, so the title table is
                // filled before first use; a second run would throw on the duplicate keys.
                _instance.Init();
            }
            return _instance;
        }
    }
    private void Init()
    {
        // In each template, {0} is the target count (AchieveValue1) and {1}, where present, the
        // target name or second value. Bracketed hex codes set NGUI label colours and [-] ends the
        // most recent one.
        TaskTitles.Add(1, "[623323]装备升级[cd280d]{0}[-]次[-]");
        TaskTitles.Add(2, "[623323]道具商城任意购买[cd280d]{0}[-]次[-]");
        TaskTitles.Add(3, "[623323]通关精英副本[cd280d]{0}[-]次[-]");
        TaskTitles.Add(4, "[623323]通关普通副本[cd280d]{0}[-]次[-]");
        TaskTitles.Add(5, "[623323]绝学升级[cd280d]{0}[-]次[-]");
        TaskTitles.Add(6, "[623323]情缘定情[cd280d]{0}[-]次[-]");
        TaskTitles.Add(7, "[623323]情缘双修[cd280d]{0}[-]次[-]");
        TaskTitles.Add(8, "[623323]战力排行榜点赞[cd280d]{0}[-]次[-]");
        TaskTitles.Add(9, "[623323]赏金进行[cd280d]{0}[-]次[-]");
        TaskTitles.Add(10, "[623323]历练进行[cd280d]{0}[-]次[-]");
        TaskTitles.Add(11, "[623323]武林大会挑战[cd280d]{0}[-]次[-]");
        TaskTitles.Add(12, "[623323]华山论剑挑战[cd280d]{0}[-]次[-]");
        TaskTitles.Add(13, "[623323]装备进阶[cd280d]{0}[-]次[-]");
        TaskTitles.Add(14, "[623323]绝学进阶[cd280d]{0}[-]次[-]");
        // Id 15 has no placeholder, so formatting leaves it as it is. Id 26 has no entry, so that
        // task falls back to its own Title.
        TaskTitles.Add(15, "[623323][cd280d]月卡用户[-][-]");
        TaskTitles.Add(16, "[623323]任意侠客升星[cd280d]{0}[-]次[-]");
        TaskTitles.Add(17, "[623323]试用任意侠客[cd280d]{0}[-]次[-]");
        TaskTitles.Add(18, "[623323]补充体力[cd280d]{0}[-]次[-]");
        TaskTitles.Add(19, "[623323]出战[cd280d]{1}[-]\n\"武林大会\"胜利[cd280d]{0}[-]次[-]");
        TaskTitles.Add(20, "[623323]出战[cd280d]{1}[-]\n\"冒险\"通关[cd280d]{0}[-]次[-]");
        TaskTitles.Add(21, "[623323]出战[cd280d]{1}[-]\n\"侠客岛\"通关[cd280d]{0}[-]次[-]");
        TaskTitles.Add(22, "[623323]出战[cd280d]{1}[-]\n\"华山论剑\"胜利[cd280d]{0}[-]次[-]");
        TaskTitles.Add(23, "[623323]累计一键双修[cd280d]{0}[-]次[-]");
        TaskTitles.Add(24, "[623323]收集[cd280d]{0}[-]名侠客[-]");
        TaskTitles.Add(25, "[623323]拥有[cd280d]{0}[-]个绝学[-]");
        
        TaskTitles.Add(27, "[623323]用户等级达到[cd280d]{0}级[-][-]");
        TaskTitles.Add(28, "[623323]解锁[cd280d]{0}[-]位双修人物[-]");
        TaskTitles.Add(29, "[623323]{1}好感度达到[cd280d]{0}级[-][-]");

        // Id 30 is the accumulated-recharge template that CreateChongZhiTaskDatas clones for each
        // award tier.
        TaskTitles.Add(30, "[623323]累计充值\n[cd280d]{0}元[-][-]");
    }

    public TaskItemStateType GetDailyTaskItemStateType(DailyTaskData taskData)
    {
        // A finished task counts as collected whatever its progress. Otherwise progress below
        // AchieveValue1 is NeedToDo, and at or above it is CanGet. Example: with a target of 5,
        // progress 3 is NeedToDo and progress 5 is CanGet.
        _tempIsGetted = ProxyUser.Instance.IsFinishDailyTask(taskData) ? true : false;

        _curValue1 = ProxyUser.Instance.UserStatistics.GetStatistics(taskData);
        if (_tempIsGetted)
        {
            _tempTaskItemStateType = TaskItemStateType.HasGet;
        }
        else if (!_tempIsGetted && _curValue1<taskData.AchieveValue1)
        {
            _tempTaskItemStateType = TaskItemStateType.NeedToDo;
        }
        else if (!_tempIsGetted && _curValue1>=taskData.AchieveValue1)
        {
            _tempTaskItemStateType = TaskItemStateType.CanGet;
        }
        return _tempTaskItemStateType;
    }

    public string GetDailyTaskTitle(DailyTaskData dailyTaskData)
    {
        string desc = string.Empty;
        if (dailyTaskData == null)
        {
            return desc;}
        // Ids without a template use the task's own title text unchanged.
        if (!Instance.TaskTitles.ContainsKey(dailyTaskData.Id))
        {
            desc = dailyTaskData.Title;
            return desc;
        }

        if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByFixedCharacter ||
            dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_S ||
            dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_A ||
            dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_B ||
            dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_C ||
            dailyTaskData.TaskAchieveType == TaskAchieveType.AllCharacter ||
            dailyTaskData.TaskAchieveType == TaskAchieveType.LoveId)
        {
            string taskTargetStr = string.Empty;
            CardData cardData = null;
            // AchieveValue2 names the target card or love entry; 0 skips the card lookup.
            if (dailyTaskData.AchieveValue2 != 0)
            {
                cardData = DataManager.CardData.GetObject((object)dailyTaskData.AchieveValue2, true) as CardData;
            }
            // Without a card, the target text comes from the achieve type: any character, a grade
            // letter, or, for LoveId, the name of the LoveData entry with id AchieveValue2.
            if (cardData == null)
            {
                if (dailyTaskData.TaskAchieveType == TaskAchieveType.AllCharacter)
                {
                    taskTargetStr = "任意角色";
                }
                else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_S)
                {
                    taskTargetStr = "S级角色";
                }
                else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_A)
                {
                    taskTargetStr = "A级角色";
                }
                else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_B)
                {
                    taskTargetStr = "B级角色";
                }
                else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_C)
                {
                    taskTargetStr = "C级角色";
                }
                else if (dailyTaskData.TaskAchieveType == TaskAchieveType.LoveId)
                {
                    LoveData loveData = DataManager.LoveData.GetObject((object)dailyTaskData.AchieveValue2, true) as LoveData;
                    if (loveData != null)
                    {
                        taskTargetStr = loveData.Name;
                    }
                }
            }
            else
            {
                // A card target is shown as its name in double quotes.
                taskTargetStr = string.Format("\"{0}\"", Common.GetNameByIp(cardData.Name));
            }
            try
            {
                // A template that asks for a placeholder beyond the two supplied makes
                // string.Format throw. The error is logged and the title stays empty.
                desc = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1,
                    taskTargetStr);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
        else
        {
            // Other types pass AchieveValue2 as {1} only when the template uses it. Example: id 1
            // with AchieveValue1 3 fills {0} with 3.
            if (Instance.TaskTitles[dailyTaskData.Id].Contains("{1}"))
            {
                desc = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1,
                    dailyTaskData.AchieveValue2);
            }
            else
            {
                desc = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1);
            }
        }
        return desc;
    }

    public void UserStatisticsFight(SystemType systemType, int count = 1)
    {

        var countTmp = count;
        // System types not listed below fall back to the WuLin win count.
        UserStatisticsType type = UserStatisticsType.WuLinWinCount;
        if (systemType == SystemType.JiFenShai)
        {
            type = UserStatisticsType.WuLinWinCount;
        }
        else if (systemType == SystemType.Level_FuBen)
        {
            type = UserStatisticsType.MaoXianWinCount;
        }
        else if (systemType == SystemType.EliteSystem)
        {
            type = UserStatisticsType.EliteWinCount;
        }
        else if (systemType == SystemType.JueDouChang)
        {
            type = UserStatisticsType.HuaShanWinCount;
        }


        _tempCharacterIds.Clear();
        // Adventure wins credit the user's nonzero battle card ids. Other fights credit the
        // current user's nonzero character ids in the room state.
        if (type == UserStatisticsType.MaoXianWinCount)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards != null)
            {
                for (int j = 0; j < ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count; ++j)
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards[j] != 0)
                    {
                        _tempCharacterIds.Add((byte) ProxyUser.Instance.RecLogin.UserInfo.BattleCards[j]);
                    }
                }
            }
        
        }
        else
        {
            if (ProxyRoom.Instance.RoomState != null && ProxyRoom.Instance.RoomState.RoomUserInfos != null)
            {
                for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; ++i)
                {
                    for (int j = 0; j < ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId.Length; ++j)
                    {
                        if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId[j] != 0 &&
                            ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId == ProxyUser.Instance.UserId)
                        {
                            // Stored as byte, the element type of the room's CharacterId arrays.
                            _tempCharacterIds.Add(ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId[j]);
                        }
                    }
                }
            }

        }

        // Each character adds count to its own fixed-character statistic, to the bucket for its
        // card Level (1 S, 2 A, 3 B, 4 C) and to AllCharacter. Example: three characters with
        // count 1 call the AllCharacter addition three times.
        for (int i = 0; i < _tempCharacterIds.Count; i++)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(type, countTmp, _tempCharacterIds[i], TaskAchieveType.ByFixedCharacter, false);
            CardData cardData = DataManager.CardData.GetObject((object)(int) _tempCharacterIds[i], true) as CardData;
            if (cardData != null)
            {
                if (cardData.Level == 1)
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(type, countTmp, 0, TaskAchieveType.ByCard_S, false);
                }
                else if (cardData.Level == 2)
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(type, countTmp, 0, TaskAchieveType.ByCard_A, false);
                }
                else if (cardData.Level == 3)
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(type, countTmp, 0, TaskAchieveType.ByCard_B, false);
                }
                else if (cardData.Level == 4)
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(type, countTmp, 0, TaskAchieveType.ByCard_C, false);
                }
            }

            ProxyUser.Instance.UserStatistics.AddStatistics(type, countTmp, 0, TaskAchieveType.AllCharacter, false);
        }
    }

    public bool PassDate(DailyTaskData dailyTaskData)
    {
        // Date -1 means every day. Any other value is a day of the month, and the task passes only
        // on that day of synchronised server time. Example: Date 15 shows on the 15th of each
        // month, and never before time sync.
        if (dailyTaskData.Date == -1)
        {
            return true;
        }
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return false;
        }
        var localTime = ServerTime.Instance.GetTime();
        var day = localTime.Day;
        if (dailyTaskData.Date == day)
        {
            return true;
        }
        return false;
    }

    private bool _create;
    public void CreateChongZhiTaskDatas()
    {
        // With no award tiers nothing is created and _create stays false, so a later call can
        // still build the tasks.
        if (ProxyUser.Instance.RecServerControl.AccumulateCharge.Awards.Count <= 0)
        {
            return;
        }

        if (_create)
        {
            return;
        }

        // Template task 30 is removed from the table and replaced by one clone per award tier,
        // each with that tier's ChargeNum as its target.
        var dailyTaskData = DataManager.GetOneDailyTaskData(30);
        DataManager.DailyTaskData.Objects.Remove(dailyTaskData);
        for (int i = 0; i < ProxyUser.Instance.RecServerControl.AccumulateCharge.Awards.Count; ++i)
        {
            DailyTaskData temp = dailyTaskData.Clone();
            temp.AchieveValue1 = (int)ProxyUser.Instance.RecServerControl.AccumulateCharge.Awards[i].ChargeNum;
            temp.AchieveValue2 = 0;

            // Awards text is ';'-separated id:count pairs, and only the first two fill the reward
            // slots. Example: 101:5;102:10;103:1 gives RewardId1 101 with 5, RewardId2 102 with
            // 10, and drops the third pair.
            string[] rewards = Util.GetStringArrayFromString(
                ProxyUser.Instance.RecServerControl.AccumulateCharge.Awards[i].Awards,
                ';');
			if (rewards == null || rewards.Length<=0)
			{
				return;
			}
            temp.RewardId1 = 0;
            temp.RewardId2 = 0;
            for (int j = 0; j < rewards.Length; ++j)
            {
                int[] oneReward = Util.GetIntArrayFromString(rewards[j], ':');
                if (oneReward != null && oneReward.Length >= 2)
                {
                    if (j == 0)
                    {
                        temp.RewardId1 = (int)oneReward[0];
                        temp.RewardNum1 = (int) oneReward[1];
                    }
                    else if (j == 1)
                    {
                        temp.RewardId2 = (int)oneReward[0];
                        temp.RewardNum2 = (int) oneReward[1];
                    }

                }
            }

            DataManager.DailyTaskData.Objects.Add(temp);
        }

        // Guards against cloning the tiers again on later calls.
        _create = true;
    }

    public void GetTaskDatasByType(DailyTaskType dailyTaskType,ref List<DailyTaskData> dailyTaskDatas)
    {
        // Appends to the caller's list without clearing it, in table order, keeping only tasks of
        // the given type that pass PassDate.
        foreach (var data in DataManager.DailyTaskData.Objects)
        {
            if (data.DailyTaskType == dailyTaskType)
            {
                if (PassDate(data))
                {
                    dailyTaskDatas.Add(data);
                }
            }
        }
    }
}
