/*
 * One row of the settlement panel; HudBattleSettle fills it through UpdateUI, which writes a name
 * and three integers, converted to text, into its four labels.
 */
using UnityEngine;

public class BattleSettleKofItem : MonoBehaviour {

	public UILabel UserName;
	public UILabel MaxLianJi;
	public UILabel AttackValue;
	public UILabel GetScore;

	public bool Self;

	public void UpdateUI( string userName , int maxLianJi, int attackValue, int getScore)
	{
		UserName.text = userName;
		MaxLianJi.text = maxLianJi.ToString ();
		AttackValue.text = attackValue.ToString ();
		GetScore.text = getScore.ToString ();
	}

	public void Init(HudBattleSettle manager)
	{

	}
}
