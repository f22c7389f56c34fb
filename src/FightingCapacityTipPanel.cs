/*
 * Shows a combat-power change as a counting number. Play shows Root with the old value. Update
 * waits 0.15 seconds, then ChangeValue tweens the shown number linearly to the new value over
 * ChangeValueTime. End then shrinks Root to zero over 0.5 seconds before Reset hides it. For
 * example, Play(100, 250) shows 100, then counts up to 250 over one second.
 */
using DG.Tweening;
using UnityEngine;

public class FightingCapacityTipPanel : MonoBehaviour
{
    public GameObject Root;
    public GameObject ValueRoot;
    public UILabel ValueLbl;
    public float ChangeValueTime = 1f;
    private bool _playing;
    private float _timing;
    private bool _changeValue;
    private int _oldValue;
    private int _newValue;
    private float _curValue;

    DG.Tweening.Tweener tweener;

    public void Init()
    {
        Reset();
    }

    public void Reset()
    {
        _playing = false;
        Root.transform.DOKill(false);
        Root.SetActive(false);
        Root.transform.localScale = Vector3.one;
        ValueRoot.gameObject.SetActive(false);
        _timing = 0;
        _changeValue = false;
    }

    public void Play(int oldValue, int newValue)
    {
        _oldValue = oldValue;
        _newValue = newValue;
        if (!_playing)
        {
            Reset();
            _curValue = _oldValue;
        }
        else if(_changeValue)
        {
            // A new Play after counting has begun restarts the tween from the currently shown
            // number toward the new target.
            ChangeValue();
        }
        Root.SetActive(true);
        _playing = true;
        UpdateDisplay();
    }

    void Update()
    {
        if (!_playing) return;

        _timing += Time.deltaTime;
        if (!_changeValue && _timing >= 0.15f)
        {
            ChangeValue();
        }
    }

    public void ChangeValue()
    {
        _changeValue = true;
        ValueRoot.gameObject.SetActive(true);
        if (tweener != null)
        {
            tweener.Kill();
        }
        tweener = DOTween.To(ChangingValue, _curValue, _newValue, ChangeValueTime).SetEase(Ease.Linear).OnUpdate(UpdateDisplay).OnComplete(End);
    }

    public void ChangingValue(float value)
    {
        // Truncation keeps the label on whole numbers, so 137.8 shows as 137.
        _curValue = (int) value;
    }

    public void UpdateDisplay()
    {
        ValueLbl.text = _curValue.ToString();
    }

    public void End()
    {
        _playing = false;
        // _playing is already false during the shrink, so a Play in that half second resets the
        // panel and starts again from its old value.
        Root.transform.DOScale(Vector3.zero, 0.5f).OnComplete(Reset);
    }



}
