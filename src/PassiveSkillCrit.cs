/// <summary>
/// Attack passive that raises damage by _rate percent when it fires, with the card's crit bonuses
/// added at Init: rate 50 turns 100 into 150. With more than three parameters, params[2] gives a
/// buff type and params[3] its settings. A gain buff goes to the attacker and any other buff to the
/// target. The skill ends right after firing.
/// </summary>
public class PassiveSkillCrit : PassiveSkillAttack
{
	private int _buffTypeInt;
	public PassiveSkillCrit()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
		this._passiveSkillType = PassiveSkillType.Crit;
		this._buffTypeInt = 0;
		if (this._cardData != null)
		{
			this._probability += this._cardData.CritBasePriority;
			this._rate += this._cardData.CritBaseRate;
		}
	}
	public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage)
	{
		if (!base.Trigger(defenceCharacter, ref attackDamage))
		{
			return false;
		}
		attackDamage *= 1f + (float)this._rate / 100f;
		if (this._params.Length > 3 && int.TryParse(this._params[2], out this._buffTypeInt))
		{
			BuffParamBase buffParamBase = BuffFactory.Instance.CreateBuffParam((BuffType)this._buffTypeInt, this._params[3]);
			if (buffParamBase.GainBuff)
			{
				this._manager.Character.AddBuff((BuffType)this._buffTypeInt, buffParamBase, true, 2);
			}
			else
			{
				defenceCharacter.AddBuff((BuffType)this._buffTypeInt, buffParamBase, true, 2);
			}
		}
		this._using = true;
		this.End();
		return true;
	}
}
