/*
 * Completion popup: opening scales the warning object from 1.7 down to 1 over 0.16 seconds and
 * plays a sound, and Update closes the hud once the inherited _timing reaches 1.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class HudMoppingComplete : HudBase
{
    public GameObject WarnningObj;
    public override void Init1()
    {
        base.Init1();
        WarnningObj.transform.DOKill(false);
    }

    public override void Init()
    {
        base.Init();
        WarnningObj.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        WarnningObj.transform.DOScale(Vector3.one, 0.16f);
        AudioManager.PlaySound(AudioManager.MopCompletePath);

    }

    public override void Update()
    {
        base.Update();

        if (_timing >= 1f)
        {
            HudManager.Instance.CloseHud(HudType);
        }
    }

    /// <summary>
    /// Empty override, so the base close step never runs here.
    /// </summary>
    public override void Invoke_Close()
    {
    }
}
