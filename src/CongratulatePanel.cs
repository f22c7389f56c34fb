/*
 * Queues congratulation texts and shows them one at a time, each held for _tingLiuTime seconds
 * while Anima plays. OpenPanel appends a text, PlayNext moves the newest text into every label,
 * and Update calls PlayNext whenever the timer reaches the hold time. When the queue is empty, the
 * HUD is closed through HudManager. Init must run before OpenPanel because it creates the list.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class CongratulatePanel : MonoBehaviour 
{
    public List<UILabel> TextLbls;
    public Animation Anima;

    private List<string> _textLst;
    private float _timing;
    private bool _autoClose;
    private float _tingLiuTime = 2.5f;

    public void Init()
    {
        _textLst = new List<string>();
        // Starting the timer at the hold time marks the panel as idle, so the first OpenPanel
        // plays at once.
        _timing = _tingLiuTime;
    }

    public void OpenPanel(string str, bool autoClose)
    {
        _autoClose = autoClose;
        _textLst.Add(str);
        // Only the first queued text starts playback when nothing is showing; later ones wait for the timer.
        if(_textLst.Count == 1 && _timing >= _tingLiuTime)
            PlayNext();
    }

    public void PlayNext(bool force = false)
    {
        if (_textLst == null || _textLst.Count == 0 && _autoClose || (_textLst.Count == 0 && force))
        {
            _timing = _tingLiuTime;
            HudManager.Instance.CloseHud(HudType.HudCongratulate);
            return;
        }
        if (_textLst.Count == 0)
        {
            _timing = _tingLiuTime;
            HudManager.Instance.CloseHud(HudType.HudCongratulate);
            return;
        }

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        foreach (var textLbl in TextLbls)
        {
            textLbl.text = _textLst[_textLst.Count - 1];
        }
        // Removing the last element makes playback newest-first.
        _textLst.RemoveAt(_textLst.Count - 1);
        Anima.Play();
        _timing = 0;
    }

    void Update()
    {
        _timing += Time.deltaTime;
        if (_timing >= _tingLiuTime)
        {
            PlayNext();
        }
    }

    public void Invoke_Close()
    {
        // Closing is ignored until a text has been shown for 1.2 seconds; after that it skips to
        // the next text or closes.
        if (_timing >= 1.2f)
        {
            PlayNext(true);
        }
    }
}
