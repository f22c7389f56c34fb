/*
 * Level mode panel that, after base setup, tags itself as Attacking.
 */
using UnityEngine;

public class AttackingModeUIPanel : LevelModeUIPanel
{
    public override void Init(HudSingle manager)
    {
        base.Init(manager);
        LevelModeType = LevelModeType.Attacking;
    }
}
