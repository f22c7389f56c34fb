/*
 * Animates the colour of one UI widget from Start to End with DOTween, with optional
 * back-and-forth loops and a rewind. Play finds the widget on Trans once, then tweens the private
 * _color field, and ColorUpdate pushes each interpolated value through SetColor. Stop only raises
 * a flag; the tween ends at its next step completion, which then runs PlayCallback and the
 * caller's callback.
 */
using UnityEngine;
using DG.Tweening;

//标准UI控件闪烁动画
public class ColorTween : MonoBehaviour
{
    public bool Auto;//是否自动播放
    public bool PlayAtEnable;//使能时播放
    public Transform Trans;

    private UI2DSprite _ui2dSprite;
    private UIPanel _uiPanel;
    private UITexture _uiTexture;
    private UILabel _uiLabel;
    public Color Start;//起始值
    public Color End;//结束值
    public float Delay;//延迟播放
    private bool _init;
    public bool NeedRewind = false;
    public int LoopTimes = 0;

    private Callback _endCallback;

    public bool IsPlaying = false;
    private Tween _tween;

    public float Duration = -1f; //持续时间
    public Ease EaseType = Ease.Linear; //缓动类型
    public bool SetStartColorWhenPlay = true;

    private Color _color = Color.black;

    private bool _stepComleteOnce;
    private bool _stop;

    void Awake()
    {
        if (Auto)
        {
            Play(null, true);
        }
    }

    void OnEnable()
    {
        if (PlayAtEnable)
        {
            Play(null, true);
        }
    }

    /// <summary>
    /// With force false, a call is ignored while IsPlaying is true. The callback is stored and the
    /// object activated even when Duration is negative; in that case no tween starts.
    /// </summary>
    public void Play(Callback callback = null, bool force = true)
    {
        if (!force && IsPlaying) //如果不强制触发，但已经播放中
            return;

        _color = new Color(0, 0, 0, 0);

        if (Trans == null)
            Trans = transform;

        _endCallback = callback;

        _stop = false;

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        // Detection runs only once, so later changes to Trans or its components are not picked up.
        // Only the first match in the order panel, 2D sprite, texture, label is cached, so
        // SetColor and GetColor act on one widget.
        if (!_init)
        {
            _uiPanel = Trans.GetComponent<UIPanel>();
            if (_uiPanel == null)
                _ui2dSprite = Trans.GetComponent<UI2DSprite>();

            if (_uiPanel == null && _ui2dSprite == null)
                _uiTexture = Trans.GetComponent<UITexture>();

            if (_uiPanel == null && _ui2dSprite == null && _uiTexture == null)
                _uiLabel = GetComponent<UILabel>();

            _init = true;
        }

        if (Duration >= 0)
        {
            IsPlaying = true;
            if (SetStartColorWhenPlay)
            {
                SetColor(Start);
                _color = Start;
            }
            else
            {
                // Without SetStartColorWhenPlay, the tween starts from the widget's current colour
                // instead of Start.
                _color = GetColor();
            }
            _tween.Kill();
            // Yoyo loops reverse direction each cycle. With -1 the tween repeats without end, so
            // OnComplete never fires and only Stop ends it. LoopTimes 0 or any other negative
            // value plays once.
            if (LoopTimes == -1 || LoopTimes > 0)
            {
                _tween = DOTween.To(() => _color, x => _color = x, End, Duration).OnUpdate(ColorUpdate).SetEase(EaseType).SetDelay(Delay).SetLoops(LoopTimes, LoopType.Yoyo).OnStepComplete(StepComplete).OnComplete(PlayCallback);
            }
            else
            {
                _tween = DOTween.To(() => _color, x => _color = x, End, Duration).OnUpdate(ColorUpdate).SetEase(EaseType).SetDelay(Delay).OnStepComplete(StepComplete).OnComplete(PlayCallback);
            }
        }
    }

    void StepComplete()
    {
        if (_stop)
        {
            _tween.Kill();
            PlayCallback();
            _stop = false;
        }
    }

    /// <summary>
    /// With NeedRewind, a second tween runs from End back to Start. It has no completion handler,
    /// so IsPlaying is already false while it plays. The end callback is cleared after its call, so
    /// it fires once per Play.
    /// </summary>
    public void PlayCallback()
    {
        if (NeedRewind)
        {
            if (SetStartColorWhenPlay)
            {
                SetColor(End);
                _color = End;
            }
            _tween.Kill();
            _tween = DOTween.To(() => _color, x => _color = x, Start, Duration).OnUpdate(ColorUpdate).SetEase(EaseType).SetDelay(Delay);
        }

        _stop = false;
        IsPlaying = false;
        if (_endCallback != null)
        {
            _endCallback();
            _endCallback = null;
        }
    }

    private void ColorUpdate()
    {
        SetColor(_color);
    }

    public void SetColor(Color color)
    {
        // A panel carries only alpha, so the RGB part of color is dropped for it.
        if (_uiPanel != null)
        {
            _uiPanel.alpha = color.a;
        }
        else if (_ui2dSprite != null)
        {
            _ui2dSprite.color = color;
        }
        else if (_uiTexture != null)
        {
            _uiTexture.color = color;
        }
        else if (_uiLabel != null)
        {
            _uiLabel.color = color;
        }
    }

    public Color GetColor()
    {
        // Panel alpha is reported with white RGB, e.g. alpha 0.4 gives (1,1,1,0.4).
        if (_uiPanel != null)
            return new Color(1,1,1,_uiPanel.alpha);
        if (_ui2dSprite != null)
            return _ui2dSprite.color;
        if (_uiTexture != null)
            return _uiTexture.color;
        if (_uiLabel != null)
            return _uiLabel.color;
        return Color.white;
    }

    /// <summary>
    /// StepComplete reads this flag, so a looping tween first runs to the end of its current cycle
    /// before it is killed.
    /// </summary>
    public void Stop()
    {
        _stop = true;
    }
}
