/*
 * Fades a mask sprite in, holds it, then fades it out, calling an optional callback when each fade
 * ends. ShowMask starts both tweens together, and the fade-out is delayed so that it begins only
 * after the fade-in and the hold.
 */
using UnityEngine;
using DG.Tweening;

public class HudMask : HudBase
{

    public UI2DSprite MaskSprite;

    private Color _color;
    private Callback _openFinishCallback;
    private Callback _closeFinishCallback;


    public override void Init()
    {
        base.Init();
    }

    public override void End()
    {
        base.End();
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public void ShowMask(int depth, float openTime, float existTime, float closeTime, Callback openFinishCallback, Callback closeFinishCallback,float endAlpha = 0)
    {
        // The mask starts at endAlpha (0 unless given), and the alpha is applied at once rather
        // than on the first tween update.
        _color = new Color(1, 1, 1, endAlpha);
        ColorUpdate();

        _openFinishCallback = openFinishCallback;
        _closeFinishCallback = closeFinishCallback;
        // The fade-out delay is openTime + existTime: with 0.3, 1 and 0.5 the mask reaches full
        // alpha at 0.3 s, holds, and fades out from 1.3 s to 1.8 s.
        GetComponent<UIPanel>().depth = depth;

        //Open
        DOTween.ToAlpha(()=>_color, x=>_color = x, 1, openTime).OnUpdate(ColorUpdate).OnComplete(OpenCallback);
        //Close
        DOTween.ToAlpha(() => _color, x => _color = x, 0, closeTime).OnUpdate(ColorUpdate).SetDelay(openTime + existTime).OnComplete(CloseCallback);
    }

    void ColorUpdate()
    {
        MaskSprite.alpha = _color.a;
    }

    void OpenCallback()
    {
        if (null != _openFinishCallback)
        {
            // Each callback is cleared after it runs, so it fires at most once per ShowMask.
            _openFinishCallback();
            _openFinishCallback = null;
        }
    }
    void CloseCallback()
    {
        if (null != _closeFinishCallback)
        {
            _closeFinishCallback();
            _closeFinishCallback = null;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
