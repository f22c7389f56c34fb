/*
 * Shows the summed stat bonus of all equipment and plays a set of animations on demand. UpdateUI
 * pulls a Vector3 total from ProxyUser and writes its x, y and z into the attack, defence and
 * health labels. HudEquip calls PlayImprovementFx after an upgrade or step succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipBottomPanel : MonoBehaviour {

    public UILabel TotalAddAttack;
    public UILabel TotalAddDefence;
    public UILabel TotalAddHealth;

    public int ZDL;
    public Vector3 TotalEquipsValue = Vector3.zero;

    private EquipItem[] _equipItems;

    public List<Animation> Fxs;

    public void Init(HudEquip manager)
    {
        // The animations start hidden, and PlayImprovementFx activates each one again before
        // playing it.
        foreach (Animation fx in Fxs)
        {
            fx.gameObject.SetActive(false);
        }
    }

    public void UpdateUI()
    {
        TotalEquipsValue = ProxyUser.Instance.CalculateAllEquipsValue();

        TotalAddAttack.text = "+" + TotalEquipsValue.x.ToString();
        TotalAddDefence.text = "+" + TotalEquipsValue.y.ToString();
        TotalAddHealth.text = "+" + TotalEquipsValue.z.ToString();

    }

    public void PlayImprovementFx()
    {
        foreach (Animation fx in Fxs)
        {
            fx.gameObject.SetActive(true);
            fx.Play();
        }
    }

}
