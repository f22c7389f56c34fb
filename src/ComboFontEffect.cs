using UnityEngine;
using DG.Tweening;

/// <summary>
/// The combo counter of the fight hud: each hit shows the count with a punch, coloured by combo
/// tier (GlobalText.ComboBottomColor), and hides after ShowTime seconds without a hit.
/// </summary>
public class ComboFontEffect : MonoBehaviour
{
    public UILabel ComboLbl;
    public float ShowTime = 2f;

    private float _timing;

    public void Init()
    {
        _timing = 0;
    }

    public void Trigger(int comboNum)
    {
        if (comboNum <= 0)
        {
            Over();
            return;
        }
        gameObject.SetActive(true);
        _timing = 0;
        ComboLbl.text = comboNum.ToString();
        int tier = comboNum < 10 ? 0 : (comboNum < 30 ? 1 : 2);
        ComboLbl.color = GlobalText.ComboBottomColor[tier];
        transform.DOKill();
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack);
    }

    public void Over()
    {
        _timing = 0;
        gameObject.SetActive(false);
    }

    void Update()
    {
        _timing += Time.deltaTime;
        if (_timing >= ShowTime)
        {
            Over();
        }
    }
}
