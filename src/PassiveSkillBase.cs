/*
 * Shared state and lifecycle for every passive skill. Init parses a '|'-separated parameter
 * string, and subclasses set their type fields after calling base Init. The controller drives
 * Update and End, and forwards OnBigSkillByIndex and OnAttackToDamge only while _using is true.
 */
using UnityEngine;
public class PassiveSkillBase
{
	protected PassiveSkillController _manager;
	protected PassiveSkillGlobalType _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
	protected PassiveSkillTriggerType _passiveSkillTriggerType;
	protected PassiveSkillType _passiveSkillType;
	protected string[] _params;
	protected bool _using;
	protected int _probability;
	protected int _rate;
	protected CardData _cardData;
	protected bool _tryGetCardData;
	protected FxBase _fx;
	public PassiveSkillGlobalType PassiveSkillGlobalType
	{
		get
		{
			return this._passiveSkillGlobalType;
		}
	}
	public PassiveSkillTriggerType PassiveSkillTriggerType
	{
		get
		{
			return this._passiveSkillTriggerType;
		}
	}
	public PassiveSkillType PassiveSkillType
	{
		get
		{
			return this._passiveSkillType;
		}
	}
	public bool Using
	{
		get
		{
			return this._using;
		}
	}
	public int Probability
	{
		get
		{
			return this._probability;
		}
	}
	public virtual FxBase CreateFxEffect(string fxName, CharacterBase character, Vector3 pos, Vector3 euler, bool localPos = true)
	{
		return Common.CreateCharacterFx(fxName, character, pos, euler, localPos);
	}
	/// <summary>
	/// params[0] is the trigger probability in percent and params[1] the rate, so "30|50" gives 30
	/// and 50. With fewer than two entries Init logs and returns before reading either value or the
	/// card data.
	/// </summary>
	public virtual void Init(PassiveSkillController manager, string param)
	{
		this._manager = manager;
		this._using = false;
		this._params = Util.GetStringArrayFromString(param, '|');
		if (this._params == null || this._params.Length < 2)
		{
			Debug.LogError("被动技能参数错误 : ");
			return;
		}
		// Card data is fetched once per instance, keyed by the owner's scene character id;
		// subclasses add its bonuses in their own Init.
		if (!this._tryGetCardData)
		{
			this._cardData = DataManager.CardData.GetObject((int)this._manager.Character.OneCharacterData.SceneCharacterData.CharacterId, true);
			this._tryGetCardData = true;
		}
		int.TryParse(this._params[0], out this._probability);
		int.TryParse(this._params[1], out this._rate);
	}
	public virtual bool Update()
	{
		if (!this._using)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Returns false if the skill is not in use. Otherwise it clears _using and returns any held
	/// effect before dropping the reference.
	/// </summary>
	public virtual bool End()
	{
		if (!this._using)
		{
			return false;
		}
		this._using = false;
		if (this._fx != null)
		{
			this._fx.Return();
			this._fx = null;
		}
		return true;
	}
	public virtual void OnBigSkillByIndex(int index)
	{
	}
	public virtual void OnAttackToDamge(Vector3 damagePoint, CharacterBase damageCharacter)
	{
	}
}
