/*
 * Shows the lover stat bonuses as three "+N" labels and plays a set of animations when the bonus
 * changes. Init hides the animations and draws the labels. Each later UpdateUI compares the fresh
 * total with the last one it kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoveGFXPanel : MonoBehaviour
{
    public UILabel AttackLbl;
    public UILabel DefenceLbl;
    public UILabel HealthLbl;
    public List<Animation> Fxs;

    private Vector3 _oldGFX = new Vector3(0, 0, 0);

    /// <summary>
    /// Hides every animation object before the first draw, so no effect shows until a change is
    /// seen.
    /// </summary>
    public void Init(HudLove manager)
    {
        foreach (Animation an in Fxs)
        {
            an.gameObject.SetActive(false);
        }

        UpdateUI();

    }

    public void UpdateUI()
    {

        Vector3 newGFX = ProxyUser.Instance.CalculateAllLoverValue();

        // A zero vector means no total has been kept yet, so the first nonzero total is only
        // stored and plays no effect. If the total is itself zero, it stays unset.
        if (_oldGFX == Vector3.zero)
        {
            _oldGFX = newGFX;
        }
        else if (_oldGFX != newGFX)
        {
            PlayImprovementFx();
            _oldGFX = newGFX;
        }

        // Each component is cut to an int, so 12.7 shows as "+12".
        AttackLbl.text = "+" + ((int)newGFX.x).ToString();
        DefenceLbl.text = "+" + ((int)newGFX.y).ToString();
        HealthLbl.text = "+" + ((int)newGFX.z).ToString();
    }

    public void PlayImprovementFx()
    {
        // Each animation object is switched on before Play. Nothing here hides it again.
        foreach (Animation an in Fxs)
        {
            an.gameObject.SetActive(true);
            an.Play();
        }
    }
} 
