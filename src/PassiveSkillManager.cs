/*
 * Lazily created singleton that turns a PassiveSkillType and its parameter string into a ready
 * passive skill instance. GetPassiveSkill builds a new object for each request, records it in a
 * per-type dictionary, and runs its Init with the owning controller and parameters. Unknown types
 * yield null. The dictionary starts with one uninitialised instance per handled type.
 */
using System.Collections.Generic;
public class PassiveSkillManager
{
	private static PassiveSkillManager _instance;
	/// <summary>
	/// Holds the latest instance per type; each GetPassiveSkill call overwrites the entry for its
	/// type.
	/// </summary>
	private Dictionary<PassiveSkillType, PassiveSkillBase> _passiveSkills = new Dictionary<PassiveSkillType, PassiveSkillBase>();
	/// <summary>
	/// The first access constructs the manager and runs Init before returning it.
	/// </summary>
	public static PassiveSkillManager Instance
	{
		get
		{
			if (PassiveSkillManager._instance == null)
			{
				PassiveSkillManager._instance = new PassiveSkillManager();
				PassiveSkillManager._instance.Init();
			}
			return PassiveSkillManager._instance;
		}
	}
	/// <summary>
	/// Replaces the dictionary and seeds it with one plain instance of each of the 17 handled
	/// types. Init is not called on any of them, so they carry no controller or parameters.
	/// </summary>
	public void Init()
	{
		this._passiveSkills = new Dictionary<PassiveSkillType, PassiveSkillBase>();
		PassiveSkillBase value = null;
		value = new PassiveSkillBlock();
		this._passiveSkills.Add(PassiveSkillType.Block, value);
		value = new PassiveSkillCrit();
		this._passiveSkills.Add(PassiveSkillType.Crit, value);
		value = new PassiveSkillOppoAddHurtByHealth();
		this._passiveSkills.Add(PassiveSkillType.OppoAddHurtByHealth, value);
		value = new PassiveSkillBackstab();
		this._passiveSkills.Add(PassiveSkillType.Backstab, value);
		value = new PassiveSkillVampire();
		this._passiveSkills.Add(PassiveSkillType.Vampire, value);
		value = new PassiveSkillVertigo();
		this._passiveSkills.Add(PassiveSkillType.Vertigo, value);
		value = new PassiveSkillReduceOppoSpeed();
		this._passiveSkills.Add(PassiveSkillType.ReduceOppoSpeed, value);
		value = new PassiveSkillPoison();
		this._passiveSkills.Add(PassiveSkillType.Poison, value);
		value = new PassiveSkillStateAddAttack();
		this._passiveSkills.Add(PassiveSkillType.AddAttack, value);
		value = new PassiveSkillStateAddDefence();
		this._passiveSkills.Add(PassiveSkillType.AddDefence, value);
		value = new PassiveSkillStateAddHealth();
		this._passiveSkills.Add(PassiveSkillType.AddHealth, value);
		value = new PassiveSkillStateAddGFX();
		this._passiveSkills.Add(PassiveSkillType.AddGFX, value);
		value = new PassiveSkillStateHealthReduceToBuff();
		this._passiveSkills.Add(PassiveSkillType.HealthReduceToBuff, value);
		value = new PassiveSkillStateHealthReduceToPS();
		this._passiveSkills.Add(PassiveSkillType.HealthReduceToPS, value);
		value = new PassiveSkillStateUseSkillToBuff();
		this._passiveSkills.Add(PassiveSkillType.UseSkillToBuff, value);
		value = new PassiveSkillStateUseSkillToPS();
		this._passiveSkills.Add(PassiveSkillType.UseSkillToPS, value);
		value = new PassiveSkillGanDian();
		this._passiveSkills.Add(PassiveSkillType.GanDian, value);
	}
	/// <summary>
	/// Each call returns a new instance, so two controllers asking for the same type get separate
	/// objects. A null result from an unhandled type is still stored and returned, without Init.
	/// </summary>
	public PassiveSkillBase GetPassiveSkill(PassiveSkillController manager, PassiveSkillType passiveSkillType, string param)
	{
		PassiveSkillBase passiveSkillBase = this.CreatePassiveSkill(manager, passiveSkillType, param);
		if (!this._passiveSkills.ContainsKey(passiveSkillType))
		{
			this._passiveSkills.Add(passiveSkillType, passiveSkillBase);
		}
		else
		{
			this._passiveSkills[passiveSkillType] = passiveSkillBase;
		}
		if (passiveSkillBase != null)
		{
			passiveSkillBase.Init(manager, param);
		}
		return passiveSkillBase;
	}
	/// <summary>
	/// Maps each of the 17 handled types to a new instance of its class; any other type, including
	/// None, returns null. The manager and param arguments are not read here.
	/// </summary>
	private PassiveSkillBase CreatePassiveSkill(PassiveSkillController manager, PassiveSkillType passiveSkillType, string param)
	{
		PassiveSkillBase result = null;
		if (passiveSkillType == PassiveSkillType.Block)
		{
			result = new PassiveSkillBlock();
		}
		else if (passiveSkillType == PassiveSkillType.Crit)
		{
			result = new PassiveSkillCrit();
		}
		else if (passiveSkillType == PassiveSkillType.OppoAddHurtByHealth)
		{
			result = new PassiveSkillOppoAddHurtByHealth();
		}
		else if (passiveSkillType == PassiveSkillType.Backstab)
		{
			result = new PassiveSkillBackstab();
		}
		else if (passiveSkillType == PassiveSkillType.Vampire)
		{
			result = new PassiveSkillVampire();
		}
		else if (passiveSkillType == PassiveSkillType.Vertigo)
		{
			result = new PassiveSkillVertigo();
		}
		else if (passiveSkillType == PassiveSkillType.ReduceOppoSpeed)
		{
			result = new PassiveSkillReduceOppoSpeed();
		}
		else if (passiveSkillType == PassiveSkillType.Poison)
		{
			result = new PassiveSkillPoison();
		}
		else if (passiveSkillType == PassiveSkillType.AddAttack)
		{
			result = new PassiveSkillStateAddAttack();
		}
		else if (passiveSkillType == PassiveSkillType.AddDefence)
		{
			result = new PassiveSkillStateAddDefence();
		}
		else if (passiveSkillType == PassiveSkillType.AddHealth)
		{
			result = new PassiveSkillStateAddHealth();
		}
		else if (passiveSkillType == PassiveSkillType.AddGFX)
		{
			result = new PassiveSkillStateAddGFX();
		}
		else if (passiveSkillType == PassiveSkillType.HealthReduceToBuff)
		{
			result = new PassiveSkillStateHealthReduceToBuff();
		}
		else if (passiveSkillType == PassiveSkillType.HealthReduceToPS)
		{
			result = new PassiveSkillStateHealthReduceToPS();
		}
		else if (passiveSkillType == PassiveSkillType.UseSkillToBuff)
		{
			result = new PassiveSkillStateUseSkillToBuff();
		}
		else if (passiveSkillType == PassiveSkillType.UseSkillToPS)
		{
			result = new PassiveSkillStateUseSkillToPS();
		}
		else if (passiveSkillType == PassiveSkillType.GanDian)
		{
			result = new PassiveSkillGanDian();
		}
		return result;
	}
}
