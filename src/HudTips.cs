/*
 * Floating tip HUD. Each access to Instance calls HudManager.OpenHud for the HudTips HUD and
 * returns it. PlayTip resets the timer, scales and positions ParentRoot, sizes the background to
 * the text and plays the panel effect. Update closes the tip after 1.5 seconds unless
 * dontAutoClose was requested, as PlayGuideTip does.
 */
using UnityEngine;


public class HudTips : HudBase
{
    public string message = "";

    public UILabel m_tipslabel;
    public UI2DSprite BackgroundSprite;
    bool m_closetimeout = false;
    public GameObject ParentRoot;
    public PanelEffect PanelEffect;

    private bool _dontAutoClose = false;

    public static HudTips Instance
    {
        get
        {
            HudTips hud = HudManager.Instance.OpenHud(HudType.HudTips, true) as HudTips;
            return hud;
        }
    }

    public override void Init()
    {
        base.Init();

        _dontAutoClose = false;
    }

    public override void End()
    {
        base.End();

        PanelEffect.Do(0, true);
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public override void Update()
    {
        base.Update();

        // m_closetimeout stops CloseHud from running again on every frame after the timeout;
        // PlayTip clears it for the next tip.
        if (_timing >= 1.5f && !m_closetimeout && !_dontAutoClose)
        {
            CloseHud();
            m_closetimeout = true;
        }
    }

    public void CloseHud()
    {
        message = string.Empty;
        HudManager.Instance.CloseHud(HudType, true);
    }

    public void PlayGuideTip(string str)
    {
        PlayTip(str, 0.8f, 130f, true);
    }

    /// <summary>
    /// 出现警告信息框，当飘出一条新的提示，旧的提示便会自动消失
    /// </summary>
    public void PlayTip(string str, float scale = 1, float posY = 0, bool dontAutoClose = false)
    {
        PlayTip(str, scale, new Vector3(0, posY, 0), dontAutoClose);
    }

    public void PlayTip(string str, float scale, Vector3 pos, bool dontAutoClose)
    {
        _dontAutoClose = dontAutoClose;

        ParentRoot.transform.localScale = new Vector3(scale, scale, scale);
        ParentRoot.transform.localPosition = pos;

        m_closetimeout = false;
        DoTween(true);
        //防止残留
        _timing = 0;
        m_tipslabel.text = str;
        // The background is 60 units narrower than the label but never below 405. A label 500 wide
        // gives 440; a label 300 wide gives 240, which is raised to 405.
        BackgroundSprite.width = m_tipslabel.width - 60;
        if (BackgroundSprite.width < 405)
        {
            BackgroundSprite.width = 405;
        }

        PanelEffect.Do(0, false);
    }
}
