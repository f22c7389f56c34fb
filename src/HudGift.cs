/*
 * HUD type with no members beyond those inherited from HudBase.
 */
using UnityEngine;

public class HudGift : HudBase {

}
