/*
 * Shows a level-up popup: Play stores the level, resets the panel, fills the level label and stat
 * gains, and plays a sound. Update drives a timeline from _timing: stat labels appear at 0.15 s,
 * and after ChangeValueTime a DOTween scale-down ends in Reset, which kills running tweens and
 * hides everything.
 */
using UnityEngine;
using DG.Tweening;

public class UpgradeLevelPanel : MonoBehaviour
{
    public GameObject Root;
    public GameObject ValueRoot;
    public UILabel ValueLbl;

    public UILabel Attack;
    public UILabel Defence;
    public UILabel Health;

    public float ChangeValueTime = 1.2f;
    bool _playing;

    float _timing;
    bool _changeValue;
    int _lv;

    public void Init()
    {
        Reset();
    }

    public void Reset()
    {
        // Kills running tweens on Root first so a pending scale-down cannot overwrite the scale
        // restored below.
        Root.transform.DOKill();
        Root.SetActive(false);
        Root.transform.localScale = Vector3.one;
        ValueRoot.gameObject.SetActive(false);

        _timing = 0;
        _changeValue = false;

        Attack.gameObject.SetActive(false);
        Defence.gameObject.SetActive(false);
        Health.gameObject.SetActive(false);
    }

    public void Play(int lv)
    {

        _lv = lv;
        Reset();
        Root.SetActive(true);
        gameObject.SetActive(true);
        UpdateDisplay();
        AudioManager.PlaySound(AudioManager.PlayerUpgradeLvPath, 0.1f);
    }
	
	void Update () {
        if(Input.GetKeyDown(KeyCode.T))
        {
            Play(20);
        }

        _timing += Time.deltaTime;

        if (!_changeValue && _timing >= 0.15f)
        {
            ShowLv();            
        }

        // Past ChangeValueTime, 1.2 s by default, the popup shrinks to zero over 0.5 s and Reset
        // runs on completion.
        if(_timing > ChangeValueTime)
        {
            End();
        }


	}

    public void ShowLv()
    {
        ValueRoot.SetActive(true);
        Attack.gameObject.SetActive(true);
        Defence.gameObject.SetActive(true);
        Health.gameObject.SetActive(true);
    }

    public void UpdateDisplay()
    {
        ValueLbl.text = "等级达到" + _lv + "级";
        ShowADHAdd();
    }

    public void End()
    {
        Root.transform.DOScale(Vector3.zero, 0.5f).OnComplete(Reset);
    }

    public void Invoke_Close()
    {
        // Close clicks in the first 0.6 s are ignored.
        if (_timing < 0.6f)
        {
            return;
        }

        Root.gameObject.SetActive(false);
    }

    public void ShowADHAdd()
    {
        Vector3 oldValue = Vector3.zero;
        Vector3 newValue = Vector3.zero;

        // Each gain is the row for _lv minus the row for _lv - 1, so both rows must exist; attack
        // 200 at level 20 and 190 at level 19 shows +10.
        var tempNewExpData = DataManager.UserLevelData.GetObject(_lv);
        newValue = new Vector3(tempNewExpData.BaseAttack, tempNewExpData.BaseDefence, tempNewExpData.BaseHealth);

        var tempOldExpData = DataManager.UserLevelData.GetObject(_lv - 1);

        oldValue = new Vector3(tempOldExpData.BaseAttack, tempOldExpData.BaseDefence, tempOldExpData.BaseHealth);

        Vector3 value = newValue - oldValue;

        Attack.text = "+" + value.x;
        Defence.text = "+" + value.y;
        Health.text = "+" + value.z;
    }
}
