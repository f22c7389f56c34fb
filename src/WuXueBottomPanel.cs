/// <summary>
/// 武学属性条的显示
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the summed attack, defence and health bonus of all learned martial arts, and can play a
/// set of improvement effects on demand.
/// </summary>
public class WuXueBottomPanel : MonoBehaviour
{
    public UILabel TotalAddAttack;
    public UILabel TotalAddDefence;
    public UILabel TotalAddHealth;
    public List<Animation> Fxs;

    /// <summary>
    /// 属性加成
    /// </summary>
    public Vector3 TotalAddValue;

    public void Init(HudWuXue manager)
    {
        // Effects start hidden, so they appear only once PlayImprovementFx turns them on.
        foreach (Animation fx in Fxs)
        {
            fx.gameObject.SetActive(false);
        }

        UpdateUI();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        //全部武学加成
        //属性加成
        TotalAddValue = ProxyUser.Instance.CalculateAllWuGongsValue();
        // The three bonuses come packed in one vector: x is attack, y is defence and z is health.
        // Each label gets a leading plus sign, so x = 120 shows "+120".
        TotalAddAttack.text = "+" + TotalAddValue.x.ToString();
        TotalAddDefence.text = "+" + TotalAddValue.y.ToString();
        TotalAddHealth.text = "+" + TotalAddValue.z.ToString();
    }

    public void PlayImprovementFx()
    {
        foreach (Animation fx in Fxs)
        {
            fx.gameObject.SetActive(true);
            // Nothing in this class hides the effects again except Init, so they stay active after
            // playing.
            fx.Play();
        }
    }
}
