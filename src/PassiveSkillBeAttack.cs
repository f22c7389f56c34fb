/*
 * Base for passive skills that roll when the owner is hit; TriggerBeAttack collects them by their
 * BeAttack trigger type.
 */
using System;
using UnityEngine;
public class PassiveSkillBeAttack : PassiveSkillBase
{
	public PassiveSkillBeAttack()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillTriggerType = PassiveSkillTriggerType.BeAttack;
	}
	public virtual bool Trigger(CharacterBase attackCharacter, ref float damage)
	{
		// Fires when the roll (0 to 99) is at most _probability, so 30 fires on 31 of 100 rolls.
		if (UnityEngine.Random.Range(0, 100) > this._probability)
		{
			return false;
		}
		this._using = true;
		return true;
	}
}
