/*
 * Fetches achievement data. The request adds no fields beyond the base, and the reply wraps an
 * Achievement_Data that holds received achievement ids and progress counters.
 */
using System.Collections.Generic;
using BestHTTP;
using UnityEngine.SocialPlatforms;

public class ReqGetAchievementData : ReqWebBase
{
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_ACHIEVEMENT_DATA;
        base.HttpRequest();
    }
}


public class RecGetAchievementData : RecWebBase
{
    public Achievement_Data gamedata;
}

public class Achievement_Data
{
    /// <summary>
    /// Ids of the achievements already received.
    /// </summary>
    public List<int> ReceivedAchievement;

    public int AchievementKill;
    public int AchievementBoss;
    public float AchievementPlayTime;
    public int AchievementWeaponOwn;

    public int AchievementWeaponUpgrades;

    public int AchievementHeroUpgrades;
}
