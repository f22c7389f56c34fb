/// <summary>
/// Be-attack passive that cuts incoming damage by _rate percent when its roll fires, with the
/// card's block probability and rate added at Init. A rate of 30 turns 100 damage into 70, and the
/// skill then ends at once.
/// </summary>
public class PassiveSkillBlock : PassiveSkillBeAttack
{
	public PassiveSkillBlock()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
		this._passiveSkillType = PassiveSkillType.Block;
		if (this._cardData != null)
		{
			this._probability += this._cardData.BlockBasePriority;
			this._rate += this._cardData.BlockBaseRate;
		}
	}
	public override bool Trigger(CharacterBase attackCharacter, ref float damage)
	{
		if (!base.Trigger(attackCharacter, ref damage))
		{
			return false;
		}
		damage -= damage * (this._rate / 100f);
		this._using = true;
		this.End();
		return true;
	}
}
