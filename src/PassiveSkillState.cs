/*
 * Base for state passives: Init tags them with the State global type so TriggerState calls their
 * Trigger, which here only marks the skill in use.
 */
using UnityEngine;
public class PassiveSkillState : PassiveSkillBase
{
	public PassiveSkillState()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillGlobalType = PassiveSkillGlobalType.State;
	}
	public virtual void Trigger()
	{
		this._using = true;
	}
	public override bool End()
	{
		return base.End();
	}
}
