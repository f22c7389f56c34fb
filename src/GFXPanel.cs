/*
 * Shows attack, defence and health bonuses as labels prefixed with "+". UpdateUI writes all three
 * from the given integers, so a negative value shows as "+-5".
 */
using UnityEngine;

/// <summary>
/// 显示属性加成
/// </summary>
public class GFXPanel : MonoBehaviour {
	public UILabel AddAttackLbl;
	public UILabel AddDefenceLbl;
	public UILabel AddHealthLbl;

	public void UpdateUI(int attack, int defence, int health)
	{
		this.AddAttackLbl.text = "+" + attack.ToString();
		this.AddDefenceLbl.text = "+" + defence.ToString();
		this.AddHealthLbl.text = "+" + health.ToString();
	}
}
