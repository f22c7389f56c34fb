/*
 * Triggers its behavior whenever the character's current health has dropped since the previous
 * Update.
 */
using UnityEngine;

/// <summary>
/// 基于受伤的感应
/// </summary>
public class AIFeelingHurt : AIFeelingBase
{
	int _curHealth;
	
	#region Interface
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init(AIFeelingController manager, AIBehaviorBase aiBehavior, AIStateData aiStateData)
	{
		base.Init(manager, aiBehavior, aiStateData);
		_curHealth = _manager.Manager.Character.CharacterUnit.CurHealth;
	}
	
	public override void Update ()
	{
		base.Update ();
		
		// For example, health going from 100 to 90 fires once; healing or unchanged health does
		// not, and the baseline is refreshed on every tick.
		if(_manager.Manager.Character.CharacterUnit.CurHealth < _curHealth) { OnFeeling(); }
		_curHealth = _manager.Manager.Character.CharacterUnit.CurHealth;
	}
	#endregion
}
