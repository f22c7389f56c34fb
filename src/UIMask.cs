/*
 * Dims the area behind a hud with a 2D sprite whose alpha is tweened linearly, and closes that hud
 * on click only when its AutoMaskCloseWhenClick flag is set. Init links the hud and toggles the
 * UIIgnoreGuide script. Show fades the sprite up to a given alpha, and Hide fades it back to 0.
 */
using UnityEngine;
using DG.Tweening;

public class UIMask : MonoBehaviour
{
    private HudBase _hud;
    public UI2DSprite Sprite2d;

    private Color _color = new Color(1, 1, 1, 0);
    private float _duration = 1f;
    private float _alpha = 0.6f;

    private Tweener tweener;
    public void Init(HudBase hud, bool ignoreGuide = false)
    {
        _hud = hud;
        //只响应用户的自己引导
        SetIgnoreGuideActive(ignoreGuide);
        ColorUpdate();
    }

    public void Invoke_Click()
    {
        if (_hud != null && _hud.AutoMaskCloseWhenClick)
        {
            _hud.Invoke_Close();
        }
    }

    public void Show(float duration, float alphaValue)
    {
        _duration = duration;
        _alpha = alphaValue;
        gameObject.SetActive(true);
        if (tweener != null)
        {
            // Stopping the running fade first keeps two Show tweens from both writing to _color.
            tweener.Kill();
        }
        tweener = DOTween.ToAlpha(() => _color, x => _color = x, _alpha, _duration).OnUpdate(ColorUpdate).SetEase(Ease.Linear);
    }

    void ColorUpdate()
    {
        SetColor(_color);
    }

    void SetColor(Color color)
    {
        Sprite2d.color = color;
    }
    public void Hide()
    {
        // Hide reuses the duration from the last Show (1 second before any call) and leaves the
        // object active at alpha 0.
        DOTween.ToAlpha(() => _color, x => _color = x, 0, _duration).OnUpdate(ColorUpdate).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 设置是否开启引导弹窗点击
    /// </summary>
    /// <param name="ignore">If set to <c>true</c> ignore.</param>
    public void SetIgnoreGuideActive(bool ignore = false)
    {
        IgnoreScript.enabled = ignore;
    }

	public UIIgnoreGuide IgnoreScript;
}
