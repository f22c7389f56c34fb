/*
 * Warning HUD that starts WarnningObj at zero width and uses DOTween to scale it to full size over
 * 0.15 seconds after a 0.1-second delay. Once the HUD timer reaches 1 second, it asks HudManager
 * to close itself.
 */
using UnityEngine;
using DG.Tweening;

public class HudWarnning : HudBase
{
    public GameObject WarnningObj;

    public override void Init()
    {
        base.Init();

        WarnningObj.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        WarnningObj.transform.DOScale(Vector3.one, 0.15f).SetDelay(0.1f);
    }

    public override void Update()
    {
        base.Update();

        if (_timing >= 1.0f)
        {
            HudManager.Instance.CloseHud(HudType, false);
        }
    }
}
