/// <summary>
/// Attack passive that, after a successful roll, builds a BuffReduceSpeed from params[2], adds it
/// to the target and ends. With fewer than three parameters it logs an error and returns false
/// after the roll.
/// </summary>
public class PassiveSkillReduceOppoSpeed : PassiveSkillAttack
{
	public PassiveSkillReduceOppoSpeed()
	{
	}
	public override void Init(PassiveSkillController manager, string param)
	{
		base.Init(manager, param);
		this._passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
		this._passiveSkillType = PassiveSkillType.ReduceOppoSpeed;
	}
	public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage)
	{
		if (!base.Trigger(defenceCharacter, ref attackDamage))
		{
			return false;
		}
		if (this._params.Length <= 2)
		{
			UnityEngine.Debug.LogError("参数错误");
			return false;
		}
		BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffReduceSpeed, this._params[2]);
		defenceCharacter.AddBuff(BuffType.BuffReduceSpeed, buffParam, true, 2);
		this._using = true;
		this.End();
		return true;
	}
}
