/*
 * Outgoing hit report: which user and character attacked, which were hit, the skill and skill
 * component, the damage, a break-endure byte, both positions and the target's health after the
 * hit. SendMessage packs thirteen values under keys 0 to 12 and BuildMessage reads the same
 * thirteen keys back, so the two stay mirror images; a new wire field needs a key in both and a
 * line in LogFields. LogFields prints every wire value at error level.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;



public class ReqCharAttack : MsgBase
{
    public int DamageUserId;
    public int AttackUserId;
    public byte DamageCharId;
    public byte AttackCharId;
    public int SkillId;
    public int SkillCompId;
    public int DamageValue;
    public byte AttackBreakEndure;

    public short AttackPosX;
    public short AttackPosY;
    public short DamagePosX;
    public short DamagePosY;

    public int DamageCurHealth;  //被攻击方当前血量
    /// <summary>
    /// Starts as an empty list on every new instance, so it is never null unless reassigned.
    /// </summary>
    public List<PassiveSkillType> PassiveSkillTypes = new List<PassiveSkillType>(); //被动技能类型

    public ReqCharAttack()
    {
        _msgType = MSG_TYPE.REQ_CHAR_ATTACK;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        DamageUserId = (int)param[(byte)0];
        AttackUserId = (int)param[(byte)1];
        DamageCharId = (byte)param[(byte)2];
        AttackCharId = (byte)param[(byte)3];
        SkillId = (int)param[(byte)4];
        SkillCompId = (int)param[(byte)5];
        // Damage is a 32-bit int, while character ids and AttackBreakEndure are single bytes from
        // 0 to 255.
        DamageValue = (int)param[(byte)6];
        AttackBreakEndure = (byte)param[(byte)7];

        // Keys 8 to 11 hold the attacker's then the target's position as shorts, X before Y.
        AttackPosX = (short)param[(byte)8];
        AttackPosY = (short)param[(byte)9];
        DamagePosX = (short)param[(byte)10];
        DamagePosY = (short)param[(byte)11];
        DamageCurHealth = (int)param[(byte)12];

        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();
        sendDic.Add((byte)0, (object)DamageUserId);
        sendDic.Add((byte)1, (object)AttackUserId);
        sendDic.Add((byte)2, (object)DamageCharId);
        sendDic.Add((byte)3, (object)AttackCharId);
        sendDic.Add((byte)4, (object)SkillId);
        sendDic.Add((byte)5, (object)SkillCompId);
        sendDic.Add((byte)6, (object)DamageValue);
        sendDic.Add((byte)7, (object)AttackBreakEndure);

        sendDic.Add((byte)8, (object)AttackPosX);
        sendDic.Add((byte)9, (object)AttackPosY);
        sendDic.Add((byte)10, (object)DamagePosX);
        sendDic.Add((byte)11, (object)DamagePosY);

        sendDic.Add((byte)12, (object)DamageCurHealth);
  
        SendMessage(sendDic);
    }

    public void LogFields()
    {
        // Writes thirteen separate log lines, one per wire field, in key order.
        Debug.LogError("DamageUserId : " + DamageUserId);
        Debug.LogError("AttackUserId : " + AttackUserId);
        Debug.LogError("DamageCharId : " + DamageCharId);
        Debug.LogError("AttackCharId : " + AttackCharId);
        Debug.LogError("SkillId : " + SkillId);
        Debug.LogError("SkillCompId : " + SkillCompId);
        Debug.LogError("DamageValue : " + DamageValue);
        Debug.LogError("AttackBreakEndure : " + AttackBreakEndure);

        Debug.LogError("AttackPosX : " + AttackPosX);
        Debug.LogError("AttackPosY : " + AttackPosY);
        Debug.LogError("DamagePosX : " + DamagePosX);
        Debug.LogError("DamagePosY : " + DamagePosY);

        Debug.LogError("DamageCurHealth : " + DamageCurHealth);
    }
}
