/*
 * Applies skill, attack and buff messages from the broadcast system to characters looked up by
 * user and character id. A start-skill message is applied at once by SkillCallback2, which puts
 * the character at the sent position and triggers the skill. Update works through per-character
 * SyncSkillPool queues: for each pool it looks at the first entry and, once the character is free,
 * asks ProxyCharMove to move it there, with SkillCallback2 as the completion callback.
 * MovingBecauseSkill is shared by all pools, so only one such move is started at a time until
 * SkillCallback2 clears it.
 */
using UnityEngine;

using Broadcast;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class ProxySkill : ProxyBase {
	
	/// <summary>
	/// Created on first access to Instance.
	/// </summary>
	private static ProxySkill _instance;
	public static ProxySkill Instance {
		get {
			if (_instance == null){
				_instance = new ProxySkill();
			}
			return _instance;
		}
	}

	public bool PressingSkill;
	public bool MovingBecauseSkill;
	
	/// <summary>
	/// Registers the same handler methods that ReleaseListener removes, so both lists must stay
	/// matched.
	/// </summary>
	public override void AddListener ()
	{
		BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_START_SKILL.ToString(), OnStartSkill);
		BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_ATTACK.ToString() , OnAttack);
		BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_ADD_BUFF.ToString() , OnAddBuff);
	}

	public override void ReleaseListener ()
	{
		BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_START_SKILL.ToString() , OnStartSkill);
		BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_ATTACK.ToString() , OnAttack);
		BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_ADD_BUFF.ToString() , OnAddBuff);
	}

    /// <summary>
    /// Drops every queued start-skill entry and clears the move flag; PressingSkill is left
    /// unchanged.
    /// </summary>
    public override void End()
    {
        base.End();
        _startSkillPools = new Dictionary<CharacterBase, SyncSkillPool>();

        MovingBecauseSkill = false;
    }

	private CharacterBase _tempCharacter;
	/// <summary>
	/// Keyed by character; each pool's entries map a message to whether its move has already been
	/// started.
	/// </summary>
	private Dictionary<CharacterBase, SyncSkillPool> _startSkillPools = new Dictionary<CharacterBase, SyncSkillPool>();
	public void OnStartSkill(MsgBase msg){
		RecStartSkill RecStartSkill = msg as RecStartSkill;
		_tempCharacter = CharacterManager.Instance.GetCharacter(RecStartSkill.UserId , RecStartSkill.CharId);
		if (_tempCharacter == null) {
			return;
		}

		SkillCallback2(RecStartSkill , _tempCharacter);
    }
	
	public void OnAttack(MsgBase msg){
		// Skips the message only while the socket is not connected in a fight mode that uses the
		// network; other modes still apply it.
		if ( PhotonSocket.Instance.StatusCode != StatusCode.Connect && FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.ConnectNetwork) {
			return;
		}

		RecAttack RecAttack = msg as RecAttack;
		CharacterBase injure = CharacterManager.Instance.GetCharacter (RecAttack.UserId ,RecAttack.CharacterId);
		CharacterBase attacker = CharacterManager.Instance.GetCharacter (RecAttack.AttackUserId, RecAttack.AttackCharId);
		if (injure == null) {
			return;
		}

		injure.UpdateHealth (RecAttack.CurHealth, RecAttack.DamageHealth, attacker, RecAttack.CommitSuicide, RecAttack.BreakDir, RecAttack.BreakRate, RecAttack.Force ,RecAttack.PassiveSkillTypes , true);
		// Statistics are recorded only for a negative health change, e.g. -30, and only when the
		// attacker was found.
		if(RecAttack.DamageHealth < 0 && attacker!=null){
			attacker.StatisticsCtrl.HandleStatistics (RecAttack.SkillId, RecAttack.DamageHealth);
		}
	}

	public void OnAddBuff(MsgBase msg){
		RecAddBuff rec = msg as RecAddBuff;
		BuffParamBase param = BuffFactory.Instance.CreateBuffParam ((BuffType)rec.BuffType, rec.BuffParam);
		CharacterBase character = CharacterManager.Instance.GetCharacter (rec.UserId ,rec.CharacterId);
		if (character != null) {
			character.AddBuff((BuffType)rec.BuffType , param , true, 1);
		}
	}
	
	public override void Update ()
	{
		base.Update ();

        foreach (KeyValuePair<CharacterBase, SyncSkillPool> syncSkill in _startSkillPools)
        {
            if (syncSkill.Key == null || syncSkill.Value == null)
            {
                continue;
            }

            if (syncSkill.Value.RecStartSkills.Count <= 0)
            {
                continue;
            }

            // Only the first non-null entry is examined; if its move is already started (true),
            // the pool waits until SkillCallback2 removes it.
            foreach (KeyValuePair<RecStartSkill, bool> pair in syncSkill.Value.RecStartSkills)
            {
                if (pair.Key == null)
                {
                    continue;
                }
                if (pair.Value)
                {
                    break;
                }
                CharacterBase mCharacter =
                    CharacterManager.Instance.GetCharacter(syncSkill.Key.OneCharacterData.UserId, syncSkill.Key.CharacterData.Id);
                if (mCharacter != null)
                {
                    // A queued skill starts only when the character is not using a skill or has
                    // reached a normal end link.
                    if (!mCharacter.UsingSkill() || mCharacter.SkillCtrl.NormalEndLink)
                    {
                        if (!MovingBecauseSkill)
                        {
                            RecStartSkill rec = pair.Key;
                            mCharacter.SkillCtrl.CurSkillData = null;
                            mCharacter.SkillCtrl.CurSkillId = 0;

                            // Positions arrive in hundredths, so PosX 250 becomes 2.5;
                            // SkillCallback2 later receives rec and mCharacter as its two
                            // arguments.
                            ProxyCharMove.Instance.TriggerSyncPlayer(mCharacter, new Vector3(rec.PosX / 100f, rec.PosY / 100f, 0), 3f, true, true, SkillCallback2, rec, mCharacter);
                            // Marking the entry true stops it from being started again while the
                            // move is under way.
                            syncSkill.Value.RecStartSkills[pair.Key] = true;
                            MovingBecauseSkill = true;
                        }
                    }
                }
                break;
            }
        }
	}

	public void SkillCallback(object obj , object obj2){
		return;
	}
	public void SkillCallback2(object obj , object obj2){
		CharacterBase character = obj2 as CharacterBase;
		RecStartSkill rec = obj as RecStartSkill;
		// Keeps the character's current z while applying the scaled x and y.
		character.transform.position = new Vector3 (rec.PosX / 100f ,rec.PosY / 100f , character.transform.position.z);
		character.SkillCtrl.TriggerSkill (rec.SkillId , rec.Flipped == 1 ,null);
		MovingBecauseSkill = false;
		// Removing rec from the first pool holding it lets Update pick up that pool's next entry.
		foreach (var pair in _startSkillPools) {
			if (pair.Value.RecStartSkills.ContainsKey(rec)) {
				pair.Value.RecStartSkills.Remove(rec);
				break;
			}
		}

	}
}

public class SyncSkillPool{
    public CharacterBase Character;

    public Dictionary<RecStartSkill, bool> RecStartSkills = new Dictionary<RecStartSkill, bool>();

    /// <summary>
    /// Adding a message already present resets it to not started, so it can be dispatched again.
    /// </summary>
    public void Add(RecStartSkill recStartSkill) {
       if (!(RecStartSkills.ContainsKey(recStartSkill))) {
            RecStartSkills.Add(recStartSkill , false);
        }else{
            RecStartSkills[recStartSkill] = false;
        }
    }

}
