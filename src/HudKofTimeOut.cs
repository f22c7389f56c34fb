/*
 * In KOF mode, once the base timer reaches 1 second, closes this HUD, opens the battle result HUD
 * and logs a message. _open keeps this to a single run, and it is set even outside KOF mode.
 */
using UnityEngine;

public class HudKofTimeOut : HudBase
{
    private bool _open;
    public override void Init()
    {
        base.Init();
        this._open = false;
    }

    public override void Update()
    {
        base.Update();
        if (_timing >= 1 && !this._open)
        {
            if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
            {
                HudManager.Instance.CloseHud(global::HudType.HudKofTimeOut);
                HudManager.Instance.OpenHud(global::HudType.HudBattleResult, false, null, true);
                Debug.LogError("打开本轮结算");
            }
            this._open = true;
        }
    }
}
