/*
 * Sets the season-instruction title, using a season number one greater than the largest key in the
 * ranking data's ranklist. Without ranking data or a ranklist, the title is left unchanged.
 */
using UnityEngine;

public class SeasonInstructionPanel : MonoBehaviour
{
    public UILabel m_title;
    public UILabel m_content;

    public void Init(HudDuelingCompetition manager)
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecGetMrtData == null || ProxyUser.Instance.RecGetMrtData.ranklist == null)
        {
            return;
        }

        if (ProxyUser.Instance.RecGetMrtData != null)
        {
            // Starts at 0, so an empty ranklist gives season 1, and keys below 1 never raise it.
            var maxKey = 0;

            foreach (var value in ProxyUser.Instance.RecGetMrtData.ranklist)
            {
                if (value.Key > maxKey)
                {
                    maxKey = value.Key;
                }
            }


            m_title.text = "第" + (maxKey + 1) + "赛季说明";
        }
    }
}
