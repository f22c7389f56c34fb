/*
 * Holds one character's passive skills in a list sorted by descending probability and feeds combat
 * events to them. Init and AddPassiveSkill create or insert instances through PassiveSkillManager
 * and then resort. TriggerAttack and TriggerBeAttack run the Attack or BeAttack skills against a
 * damage value passed by reference and report which ones fired. Update, End and the two event
 * hooks fan out across the list.
 */
using System.Collections.Generic;
using UnityEngine;
public class PassiveSkillController
{
	private CharacterBase _character;
	private Dictionary<PassiveSkillType, string> _passiveSkillParams;
	/// <summary>
	/// Scratch fields reused by the sort and trigger loops; they carry nothing between calls.
	/// </summary>
	private PassiveSkillBase _temp;
	private PassiveSkillBeAttack _tempPSBA;
	private PassiveSkillAttack _tempPSA;
	private List<PassiveSkillBase> _passiveSkills = new List<PassiveSkillBase>();
	public CharacterBase Character
	{
		get
		{
			return this._character;
		}
	}
	public Dictionary<PassiveSkillType, string> PassiveSkillParams
	{
		get
		{
			return this._passiveSkillParams;
		}
	}
	/// <summary>
	/// Rebuilds the list from the given map, skipping None keys; a null map leaves the list empty.
	/// Each entry gets a new, initialised instance from the manager.
	/// </summary>
	public void Init(CharacterBase character, Dictionary<PassiveSkillType, string> passiveSkillParams)
	{
		this._character = character;
		this._passiveSkillParams = passiveSkillParams;
		this._passiveSkills.Clear();
		if (passiveSkillParams != null)
		{
			foreach (KeyValuePair<PassiveSkillType, string> current in passiveSkillParams)
			{
				if (current.Key != PassiveSkillType.None)
				{
					PassiveSkillBase passiveSkill = PassiveSkillManager.Instance.GetPassiveSkill(this, current.Key, current.Value);
					this._passiveSkills.Add(passiveSkill);
				}
			}
			this.SortPassiveSkill(ref this._passiveSkills);
		}
	}
	/// <summary>
	/// Keeps one skill per type: a skill of the same type is replaced in place, otherwise the new
	/// one is appended, and the list is resorted either way.
	/// </summary>
	public void AddPassiveSkill(PassiveSkillBase passiveSkill)
	{
		bool replaced = false;
		for (int i = 0; i < this._passiveSkills.Count; i++)
		{
			if (this._passiveSkills[i].PassiveSkillType == passiveSkill.PassiveSkillType)
			{
				this._passiveSkills[i] = passiveSkill;
				replaced = true;
				break;
			}
		}
		if (!replaced)
		{
			this._passiveSkills.Add(passiveSkill);
		}
		this.SortPassiveSkill(ref this._passiveSkills);
	}
	/// <summary>
	/// Ends and removes the first skill of the given type. Crit and Block are replaced by a new
	/// instance with "0|0" parameters, so only card bonuses remain; that instance is appended
	/// without resorting.
	/// </summary>
	public bool RemovePassiveSkill(PassiveSkillType passiveSkillType)
	{
		for (int i = 0; i < this._passiveSkills.Count; i++)
		{
			if (this._passiveSkills[i].PassiveSkillType == passiveSkillType)
			{
				this._passiveSkills[i].End();
				this._passiveSkills.RemoveAt(i);
				if (passiveSkillType == PassiveSkillType.Crit)
				{
					this._passiveSkills.Add(PassiveSkillManager.Instance.GetPassiveSkill(this, passiveSkillType, "0|0"));
				}
				else if (passiveSkillType == PassiveSkillType.Block)
				{
					this._passiveSkills.Add(PassiveSkillManager.Instance.GetPassiveSkill(this, passiveSkillType, "0|0"));
				}
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Sorts by descending Probability, swapping on a strict less-than: [10, 40, 20] becomes [40,
	/// 10, 20] after the first pass and [40, 20, 10] after the second.
	/// </summary>
	private void SortPassiveSkill(ref List<PassiveSkillBase> passiveSkills)
	{
		for (int i = 0; i < passiveSkills.Count; i++)
		{
			for (int j = i; j < passiveSkills.Count; j++)
			{
				if (passiveSkills[i].Probability < passiveSkills[j].Probability)
				{
					this._temp = passiveSkills[i];
					passiveSkills[i] = passiveSkills[j];
					passiveSkills[j] = this._temp;
				}
			}
		}
	}
	public void Update()
	{
		for (int i = 0; i < this._passiveSkills.Count; i++)
		{
			this._passiveSkills[i].Update();
		}
	}
	/// <summary>
	/// Runs BeAttack skills in list order. Once hasType has any entry, skills with a positive
	/// probability are skipped, so starting from an empty list at most one of them fires per hit.
	/// Zero-probability skills still roll but are never recorded. The cast relies on BeAttack
	/// skills deriving from PassiveSkillBeAttack.
	/// </summary>
	public void TriggerBeAttack(ref float damage, ref List<PassiveSkillType> hasType, CharacterBase attackCharacter)
	{
		for (int i = 0; i < this._passiveSkills.Count; i++)
		{
			if (this._passiveSkills[i].PassiveSkillTriggerType == PassiveSkillTriggerType.BeAttack)
			{
				if (hasType.Count > 0 && this._passiveSkills[i].Probability > 0)
				{
					continue;
				}
				this._tempPSBA = (this._passiveSkills[i] as PassiveSkillBeAttack);
				if (this._tempPSBA.Trigger(attackCharacter, ref damage) && this._passiveSkills[i].Probability > 0)
				{
					hasType.Add(this._tempPSBA.PassiveSkillType);
				}
			}
		}
	}
	/// <summary>
	/// Mirror of TriggerBeAttack for Attack skills; the damage is scaled in place by whichever
	/// skill fires.
	/// </summary>
	public void TriggerAttack(ref float attackDamage, ref List<PassiveSkillType> hasType, CharacterBase defenceCharacter)
	{
		for (int i = 0; i < this._passiveSkills.Count; i++)
		{
			if (this._passiveSkills[i].PassiveSkillTriggerType == PassiveSkillTriggerType.Attack)
			{
				if (hasType.Count > 0 && this._passiveSkills[i].Probability > 0)
				{
					continue;
				}
				this._tempPSA = (this._passiveSkills[i] as PassiveSkillAttack);
				if (this._tempPSA.Trigger(defenceCharacter, ref attackDamage) && this._passiveSkills[i].Probability > 0)
				{
					hasType.Add(this._tempPSA.PassiveSkillType);
				}
			}
		}
	}
	/// <summary>
	/// Every State-type skill must derive from PassiveSkillState for this cast.
	/// </summary>
	public void TriggerState()
	{
		for (int i = 0; i < this._passiveSkills.Count; i++)
		{
			if (this._passiveSkills[i].PassiveSkillGlobalType == PassiveSkillGlobalType.State)
			{
				(this._passiveSkills[i] as PassiveSkillState).Trigger();
			}
		}
	}
	/// <summary>
	/// Ends every skill and then empties the list, which Init or AddPassiveSkill must fill again.
	/// </summary>
	public void End()
	{
		for (int i = 0; i < this._passiveSkills.Count; i++)
		{
			if (this._passiveSkills[i] != null)
			{
				this._passiveSkills[i].End();
			}
		}
		this._passiveSkills.Clear();
	}
	public void OnBigSkillByIndex(int index)
	{
		foreach (PassiveSkillBase current in this._passiveSkills)
		{
			if (current != null)
			{
				if (current.Using)
				{
					current.OnBigSkillByIndex(index);
				}
			}
		}
	}
	/// <summary>
	/// Only skills currently in use receive the hit notification.
	/// </summary>
	public void OnAttackToDamge(Vector3 damagePoint, CharacterBase damageCharacter)
	{
		foreach (PassiveSkillBase current in this._passiveSkills)
		{
			if (current != null)
			{
				if (current.Using)
				{
					current.OnAttackToDamge(damagePoint, damageCharacter);
				}
			}
		}
	}
}
