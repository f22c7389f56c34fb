/*
 * Attack passive that boosts damage against targets at or below a health threshold and spawns a
 * looping effect on such hits. params[2], when present, is that threshold in percent.
 */
using UnityEngine;
public class PassiveSkillOppoAddHurtByHealth : PassiveSkillAttack
{
	private int _edge;
	public PassiveSkillOppoAddHurtByHealth()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
		this._passiveSkillType = PassiveSkillType.OppoAddHurtByHealth;
		if (this._params.Length >= 3)
		{
			int.TryParse(this._params[2], out this._edge);
		}
		// Marked in use from Init, so the controller forwards OnAttackToDamge on every hit;
		// Trigger does not call End.
		this._using = true;
	}
	public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage)
	{
		if (!base.Trigger(defenceCharacter, ref attackDamage))
		{
			return false;
		}
		// Fires only if the target's health ratio is at most _edge percent. With _edge 30,
		// 250/1000 = 0.25 passes, and damage grows by _rate percent, so 50 turns 100 into 150.
		if ((float)defenceCharacter.CharacterUnit.CurHealth / (float)defenceCharacter.CharacterUnit.MaxHealth > (float)this._edge / 100f)
		{
			return false;
		}
		attackDamage *= 1f + (float)this._rate / 100f;
		this._using = true;
		return true;
	}
	public override void OnAttackToDamge(Vector3 damagePoint, CharacterBase damageCharacter)
	{
		base.OnAttackToDamge(damagePoint, damageCharacter);
		if ((float)damageCharacter.CharacterUnit.CurHealth / (float)damageCharacter.CharacterUnit.MaxHealth > (float)this._edge / 100f)
		{
			return;
		}
		// The effect is placed at the damage point in world space (localPos false) and is only
		// created when an effect name exists for this type.
		if (Common.LoopPassiveSkillFxs.ContainsKey(PassiveSkillType.OppoAddHurtByHealth))
		{
			this.CreateFxEffect(Common.LoopPassiveSkillFxs[PassiveSkillType.OppoAddHurtByHealth], damageCharacter, damagePoint, Vector3.zero, false);
		}
	}
}
