/*
 * Shows a congratulation panel over a mask and runs an optional callback when the hud ends.
 * Instance returns the open hud or opens one. PlayTips sets the mask alpha, stores the callback
 * and opens the panel with the given text.
 */
using UnityEngine;

public class HudCongratulate : HudBase {
    public CongratulatePanel CongratulatePanel;

    /// <summary>
    /// Any access opens the hud when it is not already open.
    /// </summary>
    public static HudCongratulate Instance
    {
        get
        {
            HudCongratulate tips = HudManager.Instance.GetHud(HudType.HudCongratulate) as HudCongratulate;
            if (tips == null)
            {
                tips = HudManager.Instance.OpenHud(HudType.HudCongratulate, true, null, true) as HudCongratulate;
            }
            return tips;
        }
    }

    /// <summary>
    /// Captured from AutoMaskAlpha on the first Init only, so an alpha passed to PlayTips lasts
    /// only until the next Init restores it.
    /// </summary>
    private float _defaultAlpha;
    private bool _once;
    public override void Init1()
    {
        base.Init1();
        // Clears any callback left from an earlier opening.
        this._closeCallback = null; 
    }
    public override void Init()
    {
        if (!_once)
        {
            _defaultAlpha = AutoMaskAlpha;
            _once = true;
        }
        AutoMaskAlpha = _defaultAlpha; 
        base.Init();
        CongratulatePanel.Init();
        CongratulatePanel.gameObject.SetActive(false);
    }
    private System.Action _closeCallback;
    public void PlayTips(string str, bool autoClose = false, float alpha = 1, System.Action closeCallback = null)
    {
        AutoMaskAlpha = alpha;
        this._closeCallback = closeCallback; 
        SetMaskActiveTrue();
        CongratulatePanel.gameObject.SetActive(true);
        CongratulatePanel.OpenPanel(str, autoClose);
    }

    public override void AddListener()
    {
        base.AddListener();
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public override void End()
    {
        base.End();
        // The callback runs after base.End and is cleared afterwards, so it fires at most once per
        // PlayTips.
        if (null != this._closeCallback)
        {
            this._closeCallback();
            this._closeCallback = null; 
        }
    }
}
