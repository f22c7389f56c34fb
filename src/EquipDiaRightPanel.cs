/*
 * Panel of the equip dialog whose Init receives the HudEquipDialog and takes no action.
 */
using UnityEngine;

public class EquipDiaRightPanel : MonoBehaviour {
	
	public void Init (HudEquipDialog manager) {}
	
}
