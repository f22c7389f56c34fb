/// <summary>
/// Attack passive that fires only when attacker and target share the same Flipped value. It
/// multiplies damage by _rate / 100 (rate 150 turns 100 into 150), then ends at once.
/// </summary>
public class PassiveSkillBackstab : PassiveSkillAttack
{
	public PassiveSkillBackstab()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
		this._passiveSkillType = PassiveSkillType.Backstab;
	}
	public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage)
	{
		if (!base.Trigger(defenceCharacter, ref attackDamage))
		{
			return false;
		}
		if (this._manager.Character.Flipped == defenceCharacter.Flipped)
		{
			attackDamage *= this._rate / 100f;
			this._using = true;
			this.End();
			return true;
		}
		return false;
	}
}
