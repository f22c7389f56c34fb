/*
 * Moves locally stored settings into account-backed PlayerPrefsUtil storage through one lazily
 * created shared instance. VersionCorrect copies the config-listed, guide and system-unlock keys
 * from Unity PlayerPrefs the first time it runs on a device. ServerLoginVersionCorrect renames
 * legacy keys and rebuilds the finished-task list from a login record. VersionCorrect's once-only
 * guard is the CurCorrectVersion pref, which it writes after every run.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersionCorrectScript
{
	private static VersionCorrectScript _instance;

	public VersionCorrectScript()
	{

	}

	public static VersionCorrectScript Instance
	{
		get
		{
			if (_instance == null)
				_instance = new VersionCorrectScript();
			return _instance;
		}
	}

	public void VersionCorrect()
	{
		string CurCorrectVersion = PlayerPrefs.GetString(PlayerPrefsEnum2.CurCorrectVersion.ToString(), string.Empty);
		// Empty means this device has never run the correction, so the uploads run only once.
		if (CurCorrectVersion == string.Empty)
		{
			foreach (var data in DataManager.PlayerPrefsEnumData.Objects)
			{
                // Rows with Open 0 are skipped.
                if (data.Open == 0)
                    continue;
                string key = ((PlayerPrefsEnum)data.Id).ToString();
				UploadLocalPrefToUserTags(key, data);
			}


            // Guide rows can share a GuideId, so IDs are de-duplicated and each Guide_ key, e.g.
            // Guide_3, is uploaded once.
            List<int> guideIds = new List<int>();
            foreach (var data in DataManager.GuideData.Objects)
            {
                if (!guideIds.Contains(data.GuideId))
                    guideIds.Add(data.GuideId);
            }
            foreach (var guideId in guideIds)
            {
                UploadLocalPrefToUserTags(PlayerPrefsEnum.Guide_.ToString() + guideId, DataManager.GetPlayerPrefsEnumDataByType(PlayerPrefsEnum.Guide_));
            }

            // One key per SystemType, made from SystemUnlock_ and the enum name.
            foreach (SystemType systemType in System.Enum.GetValues(typeof(SystemType)))
            {
                UploadLocalPrefToUserTags(PlayerPrefsEnum.SystemUnlock_.ToString() + systemType, DataManager.GetPlayerPrefsEnumDataByType(PlayerPrefsEnum.SystemUnlock_));
            }
		}

		// Written unconditionally, so later calls skip the uploads even if the configured version
		// changes.
		PlayerPrefs.SetString(PlayerPrefsEnum2.CurCorrectVersion.ToString(), ConfigManager.Instance.Version);
	}

	public void ServerLoginVersionCorrect(RecLogin recLogin)
	{
		string version = PlayerPrefsUtil.GetString(PlayerPrefsEnum.Version.ToString(), string.Empty, false, recLogin);
		// An empty Version pref marks an account whose legacy keys haven't been renamed; each Swap
		// moves one legacy key to its short name as the given type.
		if (version == string.Empty)
		{
            Swap("ShuangXiuNotMaxTime", PlayerPrefsEnum.SXTime.ToString(), "String", recLogin );
            Swap("WeekRewardReceiveTime", PlayerPrefsEnum.WeekRT.ToString(), "String", recLogin);
            Swap("BeautyRefreshInfo", PlayerPrefsEnum.LoveT.ToString(), "String", recLogin);
            Swap("TiLiNotMaxTime", PlayerPrefsEnum.TiLiT.ToString(), "String", recLogin);
            Swap("DailyTaskRefreshTime", PlayerPrefsEnum.DTaskT.ToString(), "String", recLogin);
            Swap("JiFenShaiLastOpponentFightOver", PlayerPrefsEnum.JFS_Over.ToString(), "String", recLogin);
            Swap("JiFenShaiHandRefreshTime", PlayerPrefsEnum.JFS_HT.ToString(), "String", recLogin);
            Swap("JueDouChangLastOpponentFightOver", PlayerPrefsEnum.JDC_Over.ToString(), "String", recLogin);
      
            Swap("JiFenShaiLastOpponentUserId", PlayerPrefsEnum.JFS_LOUId.ToString(), "Int", recLogin);
            Swap("JiFenShaiLastOpponentTeamZDL", PlayerPrefsEnum.JFS_LOTZDL.ToString(), "Int", recLogin);
            Swap("JiFenShaiHandRefreshCount", PlayerPrefsEnum.JFS_HC.ToString(), "Int", recLogin);
            Swap("JueDouChangLastOpponentUserId", PlayerPrefsEnum.JDC_LOUId.ToString(), "Int", recLogin);

            foreach (UserStatisticsType usit in System.Enum.GetValues(typeof(UserStatisticsType)))
            {
                // Each statistic moves from USER_STATISTICS_TYPE_ plus the enum name to DVal_ plus
                // its numeric value.
                Swap("USER_STATISTICS_TYPE_" + usit.ToString(), PlayerPrefsEnum.DVal.ToString() + "_" + (int)usit, "Int", recLogin);
            }
		}
        // Replaces HasFinishDailyTasks with keys from Common.GetDailyTaskKey; IDs with no table
        // row are skipped, duplicate keys are added once, and WebServerMonitor is then told to
        // clear the ID list.
        if (recLogin.UserInfo.HasFinishDailyTaskIds != null && recLogin.UserInfo.HasFinishDailyTaskIds.Count > 0)
        {
            recLogin.UserInfo.HasFinishDailyTasks = new List<string>();
            for (int i = 0; i < recLogin.UserInfo.HasFinishDailyTaskIds.Count; i++)
            {
                DailyTaskData data =  DataManager.DailyTaskData.GetObject(recLogin.UserInfo.HasFinishDailyTaskIds[i]);
                if (data != null)
                {
                    string dailyTaskKey = Common.GetDailyTaskKey(data, true);
                    if (!recLogin.UserInfo.HasFinishDailyTasks.Contains(dailyTaskKey))
                    {
                        recLogin.UserInfo.HasFinishDailyTasks.Add(dailyTaskKey);
                    }
                }
                
            }
            WebServerMonitor.Instance.ClearHasFinishDailyTaskIds();
        }
        
	}

    /// <summary>
    /// Does nothing when the old key is absent; a saveType other than String, Int or Float copies
    /// nothing, but the old key is still deleted.
    /// </summary>
    public void Swap(string oldKey, string newKey, string saveType, RecLogin recLogin)
    {
        if (PlayerPrefsUtil.HasKey(oldKey, false, recLogin))
        {
            if (saveType == "String")
            {
                string oldValue = PlayerPrefsUtil.GetString(oldKey, string.Empty, false, recLogin);
                PlayerPrefsUtil.SetString(newKey, oldValue, false);
            }
            else if (saveType == "Int")
            {
                int oldValue = PlayerPrefsUtil.GetInt(oldKey, 0, false, recLogin);
                PlayerPrefsUtil.SetInt(newKey, oldValue, false);
            }
            else if (saveType == "Float")
            {
                float oldValue = PlayerPrefsUtil.GetFloat(oldKey, 0, false, recLogin);
                PlayerPrefsUtil.SetFloat(newKey, oldValue, false);
            }
            PlayerPrefsUtil.DeleteKey(oldKey, false, recLogin);
        }
    }


	/// <summary>
	/// Copies only keys present in Unity PlayerPrefs, picking the getter from the row's SaveType;
	/// other SaveType values are ignored.
	/// </summary>
	public void UploadLocalPrefToUserTags(string key, PlayerPrefsEnumData data)
	{
		if (PlayerPrefs.HasKey(key))
		{
			if (data.SaveType == "String")
				PlayerPrefsUtil.SetString(key, PlayerPrefs.GetString(key), false);
			else if (data.SaveType == "Int")
				PlayerPrefsUtil.SetInt(key, PlayerPrefs.GetInt(key), false);
			else if (data.SaveType == "Float")
				PlayerPrefsUtil.SetFloat(key, PlayerPrefs.GetFloat(key), false);
		}
	}

}
