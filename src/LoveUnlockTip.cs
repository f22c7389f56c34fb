/*
 * Shows the unlock conditions for a locked lover and hides itself once that lover is unlocked. The
 * text is built from the lover's UnlockLikingValue, a ';'-separated pair of required lover id and
 * level, together with its UnlockUserLv.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class LoveUnlockTip : MonoBehaviour
{
    public UILabel Tips;

    public void UpdateUI(int loveId)
    {
        if (!Common.UnlockLover(loveId))
        {
            gameObject.SetActive(true);
            LoveData loveData = DataManager.LoveData.GetObject(loveId);
            int[] loveIds = Util.GetIntArrayFromString(loveData.UnlockLikingValue, ';');
            // Both entries of the pair are needed. For example, "2;5" means lover 2 at level 5. If
            // the id is 0 or the list is short, the object stays visible and the label keeps its
            // old text.
            if (loveId == 0 || loveIds == null || loveIds.Length < 2)
                return;
            int prowessloveId = loveIds[0];

            LoveData myloveData = DataManager.LoveData.GetObject(prowessloveId);
            Tips.text = string.Empty;

            Tips.text += "攻略条件: ";
            if (myloveData != null)
            {
                Tips.text += string.Format("[fee11b]{0}定情≥{1}级\n", myloveData.Name, loveIds[1]);
            }

            if (loveData != null)
            {
                Tips.text += string.Format("                      玩家等级≥{0}级[-]", loveData.UnlockUserLv);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
