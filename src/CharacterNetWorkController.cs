/*
 * Routes one character's movement, hits and skill starts according to its CommucationType. SEND
 * characters build Req messages and send them only while the Photon socket reports Connect. SINGLE
 * characters build the matching Rec messages and hand them straight to the local proxies or
 * broadcaster, so offline play runs through the same handlers as received traffic. RECEIVE
 * characters are mostly ignored. Positions travel as hundredths of a unit in shorts, and Init must
 * run before any other call because every method reads _character.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
public class CharacterNetWorkController
{
	private CharacterBase _character;
	/// <summary>
	/// Seconds gathered since the last throttled move message. Moving adds Time.deltaTime and
	/// resets this to zero on each send, dropping any overshoot.
	/// </summary>
	private float _moveSendTiming;
	/// <summary>
	/// Minimum gap between throttled move messages. At 60 frames per second (deltaTime about
	/// 0.0167) the timer reaches 0.033 on the second frame, so a message goes out every other
	/// frame.
	/// </summary>
	private float _moveSendInterval = 0.02f;
	/// <summary>
	/// Reused by every Damage call: cleared first, then filled by the fight mode with the passive
	/// skill types that fired, and attached to the outgoing message.
	/// </summary>
	private List<PassiveSkillType> _passiveSkillTypes = new List<PassiveSkillType>();
	/// <summary>
	/// One RecAttack reused for all local SINGLE-mode hits; each Damage call overwrites its fields
	/// before broadcasting it.
	/// </summary>
	private RecAttack _singleRecAttack = new RecAttack();
	public CharacterNetWorkController()
	{
	}
	public void Init(CharacterBase character)
	{
		this._character = character;
	}
	/// <summary>
	/// Throttled position report for SEND characters only. force skips the interval but not the
	/// connection check, and the timer does not advance while disconnected.
	/// </summary>
	public void Moving(bool force = false)
	{
		if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
		{
			if (PhotonSocket.Instance.StatusCode != StatusCode.Connect)
			{
				return;
			}
			this._moveSendTiming += Time.deltaTime;
			if (this._moveSendTiming >= this._moveSendInterval || force)
			{
				this._moveSendTiming = 0f;
				ReqCharMove reqCharMove = new ReqCharMove();
				reqCharMove.UserId = this._character.OneCharacterData.UserId;
				reqCharMove.CharId = this._character.CharacterData.Id;
				// Encoded as hundredths truncated toward zero, so x = 1.237 becomes 123.
				reqCharMove.PosX = (short)(this._character.transform.position.x * 100f);
				reqCharMove.PosY = (short)(this._character.transform.position.y * 100f);
				reqCharMove.SendMessage();
			}
		}
	}
	/// <summary>
	/// Unthrottled report of a target position. SEND characters transmit it at once, SINGLE
	/// characters wrap it as a RecCharMove and feed ProxyCharMove directly, and RECEIVE characters
	/// do nothing.
	/// </summary>
	public void FixedMoving(Vector3 nextPos)
	{
		if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
		{
			if (PhotonSocket.Instance.StatusCode != StatusCode.Connect)
			{
				return;
			}
			ReqCharMove reqCharMove = new ReqCharMove();
			reqCharMove.UserId = this._character.OneCharacterData.UserId;
			reqCharMove.CharId = this._character.CharacterData.Id;
			reqCharMove.PosX = (short)(nextPos.x * 100f);
			reqCharMove.PosY = (short)(nextPos.y * 100f);
			reqCharMove.SendMessage();
		}
		else
		{
			if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
			{
				return;
			}
			if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
			{
				RecCharMove recCharMove = new RecCharMove();
				recCharMove.UserId = this._character.OneCharacterData.UserId;
				recCharMove.CharId = this._character.CharacterData.Id;
				recCharMove.PosX = (short)(nextPos.x * 100f);
				recCharMove.PosY = (short)(nextPos.y * 100f);
				ProxyCharMove.Instance.OnCharMove(recCharMove);
			}
		}
	}
	/// <summary>
	/// Same three-way routing as FixedMoving, applied to the final stop position through the
	/// MoveEnd messages.
	/// </summary>
	public void EndMove(Vector3 position)
	{
		if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
		{
			if (PhotonSocket.Instance.StatusCode != StatusCode.Connect)
			{
				return;
			}
			ReqCharMoveEnd reqCharMoveEnd = new ReqCharMoveEnd();
			reqCharMoveEnd.UserId = this._character.OneCharacterData.UserId;
			reqCharMoveEnd.CharId = this._character.CharacterData.Id;
			reqCharMoveEnd.PosX = (short)(position.x * 100f);
			reqCharMoveEnd.PosY = (short)(position.y * 100f);
			reqCharMoveEnd.SendMessage();
		}
		else
		{
			if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
			{
				return;
			}
			if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
			{
				RecCharMoveEnd recCharMoveEnd = new RecCharMoveEnd();
				recCharMoveEnd.UserId = this._character.OneCharacterData.UserId;
				recCharMoveEnd.CharId = this._character.CharacterData.Id;
				recCharMoveEnd.PosX = (short)(position.x * 100f);
				recCharMoveEnd.PosY = (short)(position.y * 100f);
				ProxyCharMove.Instance.OnCharMoveEnd(recCharMoveEnd);
			}
		}
	}
	/// <summary>
	/// Resolves one hit. The damageValue argument is replaced by the current fight mode's
	/// computation before use. Nothing happens without a skill component, its SkillCtrl, or an
	/// active fight mode.
	/// </summary>
	public void Damage(int attackUserId, byte attackCharId, int damageUserId, byte damageCharId, SkillCompController skillCompCtrl, int damageValue)
	{
		if (skillCompCtrl == null || skillCompCtrl.SkillCtrl == null)
		{
			return;
		}
		if (FightManager.Instance.CurFightMode == null)
		{
			return;
		}
		this._passiveSkillTypes.Clear();
		CharacterBase character = CharacterManager.Instance.GetCharacter(damageUserId, damageCharId);
		// GetDamageValue gets the attacker from the skill controller and the target looked up by
		// id, and appends the fired passive skill types to the list.
		damageValue = FightManager.Instance.CurFightMode.GetDamageValue(skillCompCtrl.SkillCtrl.Character, skillCompCtrl.SkillCtrl.CurSkillData, skillCompCtrl.Data, character, ref this._passiveSkillTypes);
		// Only SEND and SINGLE characters act on the result; a RECEIVE character computes the
		// value and stops.
		if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
		{
			if (PhotonSocket.Instance.StatusCode != StatusCode.Connect)
			{
				return;
			}
			ReqCharAttack reqCharAttack = new ReqCharAttack();
			reqCharAttack.DamageUserId = damageUserId;
			reqCharAttack.DamageCharId = damageCharId;
			reqCharAttack.AttackUserId = attackUserId;
			reqCharAttack.AttackCharId = attackCharId;
			reqCharAttack.SkillId = skillCompCtrl.SkillCtrl.CurSkillData.Id;
			reqCharAttack.SkillCompId = skillCompCtrl.Data.Id;
			reqCharAttack.DamageValue = damageValue;
			reqCharAttack.AttackBreakEndure = (byte)skillCompCtrl.Data.BreakEndureValue;
			reqCharAttack.PassiveSkillTypes = this._passiveSkillTypes;
			// Attacker and target are looked up again by id. When either is missing, its position
			// fields are left unset, and for the target its health is left unset too.
			CharacterBase attacker = CharacterManager.Instance.GetCharacter(attackUserId, attackCharId);
			if (attacker != null)
			{
				reqCharAttack.AttackPosX = (short)((int)(attacker.transform.position.x * 100f));
				reqCharAttack.AttackPosY = (short)((int)(attacker.transform.position.y * 100f));
			}
			CharacterBase damaged = CharacterManager.Instance.GetCharacter(damageUserId, damageCharId);
			if (damaged != null)
			{
				reqCharAttack.DamagePosX = (short)((int)(damaged.transform.position.x * 100f));
				reqCharAttack.DamagePosY = (short)((int)(damaged.transform.position.y * 100f));
				reqCharAttack.DamageCurHealth = damaged.CharacterUnit.CurHealth;
			}
			reqCharAttack.SendMessage();
		}
		else if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
		{
			// In SINGLE mode the hit is applied locally through a REC_ATTACK broadcast. It is
			// skipped when the target is gone or already Dying.
			CharacterBase damaged = CharacterManager.Instance.GetCharacter(damageUserId, damageCharId);
			if (damaged != null && damaged.OneCharacterData.CharacterState != CharacterState.Dying)
			{
				this._singleRecAttack.UserId = damageUserId;
				this._singleRecAttack.CharacterId = damageCharId;
				// New health is current health plus damageValue, capped at MaxHealth: 950 + 100
				// with a maximum of 1000 gives 1000.
				this._singleRecAttack.CurHealth = damaged.CharacterUnit.CurHealth + damageValue;
				if (this._singleRecAttack.CurHealth > damaged.CharacterUnit.MaxHealth)
				{
					this._singleRecAttack.CurHealth = damaged.CharacterUnit.MaxHealth;
				}
				this._singleRecAttack.DamageHealth = damageValue;
				this._singleRecAttack.AttackUserId = attackUserId;
				this._singleRecAttack.AttackCharId = attackCharId;
				this._singleRecAttack.SkillId = skillCompCtrl.SkillCtrl.CurSkillData.Id;
				this._singleRecAttack.BreakDir = skillCompCtrl.Data.BreakDirection;
				this._singleRecAttack.BreakRate = skillCompCtrl.Data.BreakRate;
				this._singleRecAttack.PassiveSkillTypes = this._passiveSkillTypes;
				Broadcast.BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_ATTACK.ToString(), this._singleRecAttack);
			}
		}
	}
	public void Update()
	{
	}
	/// <summary>
	/// Decides whether character may start skillId now. It refuses when the body is fixed or this
	/// controller's own character is in Vertigo and the skill cannot trigger when hit. It also
	/// refuses when the character is Dying or Reviving, or when a fight mode exists but is not
	/// playing. A running hit reaction blocks skills that cannot trigger when hit. For SEND
	/// characters or fights without network, it refuses while another skill is in use before its
	/// normal end link. A skill id with no data skips both hit checks.
	/// </summary>
	public bool PanDuan(CharacterBase character, int skillId)
	{
		SkillData @object = DataManager.SkillData.GetObject(skillId, true);
		if (character.FixedBody || this._character.Vertigo)
		{
			if (@object != null)
			{
				if (!@object.CanTriggerWhenHit)
				{
					return false;
				}
			}
		}
		if (character.OneCharacterData.CharacterState == CharacterState.Dying)
		{
			return false;
		}
		if (character.OneCharacterData.CharacterState == CharacterState.Reviving)
		{
			return false;
		}
		if (FightManager.Instance.CurFightMode != null && !FightManager.Instance.CurFightMode.IsPlaying)
		{
			return false;
		}
		if (character.CurHitBehavior != null && @object != null && !@object.CanTriggerWhenHit)
		{
			return false;
		}
		if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND || (FightManager.Instance.CurFightMode != null && !FightManager.Instance.CurFightMode.ConnectNetwork))
		{
			if (!character.SkillCtrl.NormalEndLink && character.UsingSkill())
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Starts a skill once PanDuan approves it. It returns true after the start request is sent
	/// (SEND) or handed to ProxySkill.OnStartSkill locally (SINGLE). RECEIVE characters are refused
	/// at the start.
	/// </summary>
	public bool TriggerSkill(int skillId, bool filpped, RecStartSkill recStartSkill = null)
	{
		if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
		{
			return false;
		}
		if (!this.PanDuan(this._character, skillId))
		{
			return false;
		}
		if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
		{
			// SEND characters also refuse while disconnected or while ProxySkill reports movement
			// caused by a skill.
			if (PhotonSocket.Instance.StatusCode != StatusCode.Connect)
			{
				return false;
			}
			if (ProxySkill.Instance.MovingBecauseSkill)
			{
				return false;
			}
			new ReqStartSkill
			{
				SkillId = skillId,
				UserId = this._character.OneCharacterData.UserId,
				CharId = this._character.CharacterData.Id,
				PosX = (short)((int)(this._character.transform.position.x * 100f)),
				PosY = (short)((int)(this._character.transform.position.y * 100f)),
				Flipped = ((!filpped) ? (byte)0 : (byte)1)
			}.SendMessage();
		}
		else if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
		{
			// Built from the live transform like the network request, so local starts carry the
			// same hundredths-encoded position and a Flipped byte of 1 when flipped.
			RecStartSkill localStart = new RecStartSkill();
			localStart.SkillId = skillId;
			localStart.UserId = this._character.OneCharacterData.UserId;
			localStart.CharId = this._character.CharacterData.Id;
			localStart.PosX = (short)((int)(this._character.transform.position.x * 100f));
			localStart.PosY = (short)((int)(this._character.transform.position.y * 100f));
			localStart.Flipped = ((!filpped) ? (byte)0 : (byte)1);
			ProxySkill.Instance.OnStartSkill(localStart);
		}
		else if (this._character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
		{
			ProxySkill.Instance.OnStartSkill(recStartSkill);
		}
		return true;
	}
}
