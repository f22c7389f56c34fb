/*
 * Shows a text tip that fades in through PanelEffect and closes itself after about two seconds.
 * EndCallback then deactivates the object. PlayTip resets the timer, so a new tip restarts the two
 * seconds.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class LoveTips : MonoBehaviour
{
    [SerializeField]public UILabel m_tipslabel;
    public PanelEffect PanelEffect;

    private float _timing = 0f;


    public void Init()
    {

         gameObject.SetActive(false);

    }

    public void EndCallback()
    {
        gameObject.SetActive(false);
    }
    public void Update()
    {
        // Inactive objects get no Update, so this timer runs only while the tip is shown.
        _timing += Time.deltaTime;
        if(_timing>=2f)
        {
            Close();
        }
    }

    public void Close()
    {
        PanelEffect.Do(0f, true, EndCallback);
    }

    public void PlayTip(string str)
    {

        gameObject.SetActive(true);
        _timing = 0f;

        m_tipslabel.text = str;
        PanelEffect.Do(0f, false,null);

    }

}
