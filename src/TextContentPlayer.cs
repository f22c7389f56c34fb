/*
 * Types a string into a label one character per step at PlaySpeed characters per second, then
 * shows the full text and calls the end callback; DisplayAll jumps straight to that end, and empty
 * content ends at once.
 */
using UnityEngine;

public class TextContentPlayer : MonoBehaviour
{
    public UILabel ContentLbl;

    private Callback _endCallback;

    private string _content;

    private bool _playing;

    private float _timing;

    public float PlaySpeed = 5f;

    private int _progressLength = 1;

    public bool Playing
    {
        get { return _playing; }
    }

    public void Init(string content, Callback endCallback)
    {
        _content = content;
        _endCallback = endCallback;

        if (string.IsNullOrEmpty(content))
        {
            End();
        }
        else
        {
            Play();
        }
    }

    public void Play()
    {
        _playing = true;
        ContentLbl.text = string.Empty;
        _progressLength = 1;
        // The timer starts full so the first character appears on the next Update; with PlaySpeed
        // 5 each character takes 0.2 seconds, so "abc" shows "a", "ab", "abc" and then ends.
        _timing = 1f / PlaySpeed;
    }

    private void Update()
    {
        if (!_playing)
        {
            return;
        }

        _timing += Time.deltaTime;
        if (_timing >= 1f / PlaySpeed)
        {
            ContentLbl.text = _content.Substring(0, _progressLength);
            _progressLength++;
            if (_progressLength > _content.Length)
            {
                End();
            }
            else
            {
                _timing = 0;
            }
        }
    }

    public void DisplayAll()
    {
        End();
    }

    public void End()
    {
        ContentLbl.text = _content;
        // Cleared before the callback, so a callback that plays the next text keeps it playing.
        _playing = false;

        if (_endCallback != null)
        {
            _endCallback();
        }
    }
}
