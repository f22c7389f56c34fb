/*
 * Draws a character's health bar. Init derives the segment size from max health, sets the fill and
 * segment markers, and picks a default color by character type. UpdateUI scales the fill to the
 * current health fraction and hides the bar at zero or below.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HealthBarController : MonoBehaviour {
    CharacterUIController _manager;

    public List<GameObject> HealthDuans;
    public int HealthPerDuan;
    public SpriteRenderer CurHealthBar;
    public GameObject WhiteHealthBar;

    float valuee;
    public void Init(CharacterUIController manager)
    {
        _manager = manager;
        // Health is split into five segments, e.g. MaxHealth 230 gives 46 per segment. If
        // MaxHealth is under 5, the segment size is kept at 1 so UpdateHealthDuanDisplay can divide.
        HealthPerDuan = Mathf.Max(1, (int) (_manager.Character.CharacterUnit.MaxHealth / 5f));
        UpdateUI();
        UpdateHealthDuanDisplay();

        // ShowHealthBar calls SetHealthColor right after Init, so on that path this default is
        // replaced.
        if (_manager.Character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
        {
            CurHealthBar.color = new Color(174/ 255f, 51 / 255f, 8 / 255f, 1);
        }
        else
        {
            CurHealthBar.color = new Color(59 / 255f, 117 / 255f, 212 / 255f, 1);
        }
    }

    public void UpdateUI()
    {
        valuee = _manager.Character.CharacterUnit.CurHealth/
                  (float) _manager.Character.CharacterUnit.MaxHealth;
        if (valuee <= 0)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
        
        // The fill reaches the new fraction in 0.1 seconds. The white bar starts after that and
        // takes another second, so it trails behind; health 115 of 230 scales both to 0.5.
        CurHealthBar.transform.DOScaleX(valuee, 0.1f).SetEase(Ease.InCubic);
        WhiteHealthBar.transform.DOScaleX(valuee, 1f).SetDelay(0.1f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// update duan number and position
    /// </summary>
    public void UpdateHealthDuanDisplay()
    {
        // With max health 3 the segment size is 1, so the count is 3 and markers sit at x 1/3, 2/3
        // and 1. Only as many markers as the list holds can show.
        int maxDuanCount = _manager.Character.CharacterUnit.MaxHealth/HealthPerDuan;
        for (int i = 0; i < HealthDuans.Count; i++)
        {
            if (i < maxDuanCount)
            {
                HealthDuans[i].gameObject.SetActive(true);
                HealthDuans[i].transform.localPosition = new Vector3((float)(i+1)/(float)maxDuanCount,0,0);
            }
            else
            {
                HealthDuans[i].gameObject.SetActive(false);
            }
        }
    }


    public void SetHealthColor(Color color)
    {
        CurHealthBar.color = color;
    }
}
