/*
 * Level mode panel that tags itself as Challenge after base setup and adds nothing to the base
 * per-frame update.
 */
using UnityEngine;

public class ChallengeModeUIPanel : LevelModeUIPanel
{
    public override void Init(HudSingle manager)
    {
        base.Init(manager);
        LevelModeType = LevelModeType.Challenge;
    }

    public override void Update()
    {
        base.Update();
    }
}
