/*
 * Base for passive skills that roll when the owner attacks, tagged with the Attack trigger type so
 * TriggerAttack picks them up.
 */
using System;
using UnityEngine;
public class PassiveSkillAttack : PassiveSkillBase
{
	public PassiveSkillAttack()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillTriggerType = PassiveSkillTriggerType.Attack;
	}
	public virtual bool Trigger(CharacterBase defenceCharacter, ref float attackDamage)
	{
		// Random.Range(0, 100) yields 0 to 99, so a probability of 30 fires on 30 of 100 rolls.
		if (UnityEngine.Random.Range(0, 100) >= this._probability)
		{
			return false;
		}
		this._using = true;
		return true;
	}
}
