/*
 * Drives an NGUI slider and labels for a value split into segments by the thresholds in
 * _progressValues, where each key is a segment index. Init sets the starting value and Play sets
 * the target. About 0.15 seconds later, Update starts a linear DOTween from the current value to
 * the target. Each tween update recalculates the segment data and redraws the slider fill, the
 * value/next-threshold label and the index label. The calculations walk the dictionary in
 * enumeration order and assume the thresholds rise in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SliderProgress : MonoBehaviour
{
    public float ChangeValueTime = 1.0f;

    private Dictionary<int, int> _progressValues;
    private float _curValue;
    private int _oldValue;
    private int _newValue;

    private bool _changeValue = false;
    private bool _playing;
    private float _timing;

    private UISlider _slider;
    private UILabel _curMaxLbl;
    private UILabel _indexLbl;
    private string _indexAddString;

    private float _curDuanAllValue;
    private float _curDuanValue;
    private float _curAllValue;
    private int _curIndex;
    private int _curReallyValue;

    private Tweener _tweener;

    private string _preColorStr;
    private string _laterColorStr;

    public void Init(int curValue, UISlider slider, UILabel curMaxLbl, UILabel IndexLbl, string indexAddString, Dictionary<int, int> progressValues, bool playDangDang = false)
    {
        _slider = slider;
        _curMaxLbl = curMaxLbl;
        _indexLbl = IndexLbl;
        _curReallyValue = curValue;
        _indexAddString = indexAddString;
        _progressValues = progressValues;
        _timing = 0;

        if (playDangDang)
        {
            // With playDangDang, the display starts at the highest threshold the real value has
            // reached, or 0 if none, so it animates up from the start of that segment.
            _curValue = CalPreAllValue();
        }
        else
        {
            _curValue = _curReallyValue;
        }

        if (_tweener != null)
            _tweener.Kill();

    }

    public void Reset()
    {
        _playing = false;
        _timing = 0;
        _changeValue = false;
    }

    public void Play(int newValue,Callback callback = null)
    {
        _newValue = newValue;

        if (_tweener != null)
            _tweener.Kill();

        // A running animation keeps its timer. A second Play after the tween has started restarts
        // it at once, from the current displayed value toward the new target.
        if(_playing == false)
            Reset();

        if(_changeValue)
            ChangeValue();
        
        _playing = true;

        UpdateDisplay();
    }

    public void ChangingValue(float value)
    {
        _curValue = value;
    }

    public void ChangeValue()
    {
        _changeValue = true;
        // The tween writes _curValue through ChangingValue and redraws on each update. End only
        // clears _playing, so _changeValue stays set until the next Play resets it.
        _tweener = DOTween.To(ChangingValue, _curValue, _newValue, ChangeValueTime).SetEase(Ease.Linear).OnUpdate(UpdateDisplay).OnComplete(End);
    }

    public void SetValueColor(string preColorStr, string laterColorStr)
    {
        _preColorStr = preColorStr;
        _laterColorStr = laterColorStr;
    }
    
    public void UpdateDisplay()
    {
        CalDuanData();
        // Once the value is past the last threshold, the fill stays full.
        if (_inOverValue)
        {
            _slider.Set(1.0f, true);
        }
        else
        {
            _slider.Set(_curDuanValue / _curDuanAllValue, true);
        }
        if (_curMaxLbl != null)
        {
            if (!string.IsNullOrEmpty(_preColorStr) && !string.IsNullOrEmpty(_laterColorStr))
            {
                // The two strings wrap the value and the maximum; NGUI's [-] closes each colour
                // tag.
                _curMaxLbl.text = _preColorStr + ((int)_curValue) + "[-]" + _laterColorStr + "/" + ((int)_curAllValue) + "[-]";
            }
            else
            {
                _curMaxLbl.text = ((int)_curValue) + "/" + ((int)_curAllValue);
            }
        }
        if (_indexLbl != null)
        {
            _indexLbl.text = _indexAddString+_curIndex;
        }
    }

    public void Update()
    {
        if (!_playing)
            return;

        _timing += Time.deltaTime;
        if (!_changeValue && _timing >= 0.15f)
            ChangeValue();
    }

    public void End()
    {
        _playing = false;
    }

    public void CalDuanData()
    {
        CalNextJumpValue();
        CalCurDuanValue();
        CalCurAllValue();
        CalCurIndex();
    }

    /// <summary>
    /// Scratch value shared by all Cal methods; each one resets it before use.
    /// </summary>
    float result = 0f;
    private bool _inOverValue;

    /// <summary>
    /// Computes the segment length. With thresholds 100, 250, 500 and a value of 300, 100 and 250
    /// are reached but 500 is not, so the length is 500 - 250 = 250. Below the first threshold, the
    /// length is that threshold.
    /// </summary>
    public void CalNextJumpValue()
    {
        result = 0f;
        int index = 0;
        float hasValue = 0;
        foreach (var statusItem in _progressValues)
        {
            if (_curValue >= statusItem.Value)
            {
                if (index == _progressValues.Count - 1)
                {
                    result = statusItem.Value;
                    _inOverValue = true;
                    break;
                }
                result = statusItem.Value;
                hasValue = result;
                _inOverValue = false;
            }
            else if (_curValue < statusItem.Value)
            {
                result = statusItem.Value - hasValue;
                break;
            }
            index++;
        }
        _curDuanAllValue = result;
    }

    /// <summary>
    /// Progress inside the segment, e.g. 300 - 250 = 50, so the fill is 50/250 = 0.2.
    /// </summary>
    public void CalCurDuanValue()
    {
        result = _curValue;
        foreach (var statusItem in _progressValues)
        {
            if (_curValue >= statusItem.Value)
            {
                result = _curValue - statusItem.Value;
            }
            else
            {
                break;
            }
        }
        _curDuanValue = result;
    }

    /// <summary>
    /// Takes the key of the last threshold reached; in the example that is the key of 250.
    /// </summary>
    public void CalCurIndex()
    {
        result = _curValue;
        foreach (var statusItem in _progressValues)
        {
            if (_curValue >= statusItem.Value)
            {
                result = statusItem.Key;
            }
            else
            {
                break;
            }
        }
        _curIndex = (int)result;
    }

    /// <summary>
    /// The next unreached threshold (500 in the example); past all thresholds it is the value
    /// itself.
    /// </summary>
    public void CalCurAllValue()
    {
        result = _curValue;
        foreach (var statusItem in _progressValues)
        {
            if (_curValue >= statusItem.Value)
            {
            }
            else
            {
                result = statusItem.Value;
                break;
            }
        }
        _curAllValue = result;
    }

    public float CalPreAllValue()
    {
        result = 0;
        foreach (var statusItem in _progressValues)
        {
            if (_curReallyValue >= statusItem.Value)
            {
                result = statusItem.Value;
            }
            else
            {
                break;
            }
        }
        return result;
    }
}
