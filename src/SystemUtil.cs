/*
 * Decides whether a system is unlocked, saves unlocks in player prefs and builds the locked-state
 * tooltip.
 */
using UnityEngine;

public class SystemUtil :  MonoBehaviour
{
	public static bool IsUnlockSystem(SystemType systemType)
	{
		// 解锁系统功能
		if (ConfigManager.Instance.SystemAllOpen)
			return true;

		SystemData data = DataManager.GetSystemData(systemType);
		// JustUnlock systems depend only on the highest cleared adventure level and ignore any
		// saved flag.
		if (data != null && data.JustUnlock)
		{
			// 取消解锁的存储
			if (ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, true) >= data.UnlockLevel)
				return true;
			else
				return false;
		}

 
		// Any nonzero stored int counts as unlocked; SetSystemUnlock writes 1 under the same key.
		return (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.SystemUnlock_.ToString() + systemType) == 0) ? false : true;
	}

	public static void SetSystemUnlock(SystemType systemType)
	{
		 PlayerPrefsUtil.SetInt(PlayerPrefsEnum.SystemUnlock_.ToString() + systemType, 1);
	}


	public static string GetLockTip(SystemType systemType)
	{
		int unlockLevel = DataManager.GetSystemData(systemType).UnlockLevel;
		// The level id splits into chapter and index, e.g. 23 gives "3-3" and 30 gives "4-0".
		string levelText = (unlockLevel / 10 + 1).ToString() + "-" + (unlockLevel - unlockLevel / 10 * 10).ToString();
		if (systemType != SystemType.LoveSystem)
			return string.Format("[fee11b]{0}[-] 通关 [fee11b]{1}[-] 后开启", ((SystemChineseType)systemType).ToString(), levelText);
		return string.Format("[fee11b]双修[-] 通关 [fee11b]{0}[-] 后解封", levelText);
	}
}
