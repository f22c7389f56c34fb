using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily or weekly duel reward tip of the duel screen: the fight count towards the next unclaimed
/// reward, and a red point while a reward can be claimed. Refreshed after every web reply.
/// </summary>
public class PvpRewardTip : MonoBehaviour
{
    public PVP_AWARD_TYPE AwardType = PVP_AWARD_TYPE.Daily;
    public UILabel ProgressLbl;
    public GameObject RedPoint;

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_RED_POINT.ToString(), UpdateUI);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_RED_POINT.ToString(), UpdateUI);
    }

    public void UpdateUI()
    {
        PVPInfo info = ProxyUser.Instance.RecPVPInfo != null ? ProxyUser.Instance.RecPVPInfo.pvpinfo : null;
        List<PVPAwardsData> awards = AwardType == PVP_AWARD_TYPE.Week ? DataManager.PVPWeekAward : DataManager.PVPDailyAward;
        int count = info != null ? info.HasFightCount(AwardType) : 0;
        PVPAwardsData next = null;
        bool canReceive = false;
        for (int i = 0; i < awards.Count; i++)
        {
            PVPAwardsData data = awards[i];
            if (info != null && info.flag != null && info.flag.ContainsKey(data.ID) && info.flag[data.ID] != 0)
            {
                continue;
            }
            if (count >= data.Num)
            {
                canReceive = true;
            }
            if (next == null)
            {
                next = data;
            }
        }
        if (ProgressLbl != null)
        {
            ProgressLbl.text = next != null ? count + "/" + next.Num : "已全部领取";
        }
        if (RedPoint != null)
        {
            RedPoint.SetActive(canReceive);
        }
    }
}
