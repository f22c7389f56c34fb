/*
 * Maps a message type code to a new instance of its MsgBase subclass and fills it from a Photon
 * parameter table. PhotonSocket calls CreateMsg from both its operation-response and event
 * callbacks, casting the incoming byte code to MSG_TYPE, and broadcasts any non-null result. Both
 * REC_ and REQ_ types are mapped, so a message carrying a request's code is decoded through that
 * request class. Adding a message type takes a branch here as well as the class; an unmapped code
 * yields null and the message is dropped.
 */
using System.Collections.Generic;

/// <summary>
/// 消息路由
/// </summary>
public class MsgReceiver
{
	public MsgReceiver ()
	{
	}

    /// <summary>
    /// 创建消息
    /// </summary>
    /// <param name="msgType"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public static MsgBase CreateMsg(MSG_TYPE msgType, Dictionary<byte,object> parameters)
    {
        // Stays null for any code not matched below, which makes CreateMsg return null without
        // reading parameters; callers check for that.
        MsgBase msgBase = null;


        //单局结束
        if (msgType == MSG_TYPE.REC_THIS_KOF_ROUND_OVER)
        {
            msgBase = new RecThisKofRoundOver();
        }

        //BUFF
        if (msgType == MSG_TYPE.REC_ADD_BUFF)
        {
            msgBase = new RecAddBuff();
        }

        //BUFF
        if (msgType == MSG_TYPE.REQ_ADD_BUFF)
        {
            msgBase = new ReqAddBuff();
        }

        //Photon连接状态
        if (msgType == MSG_TYPE.REC_PHOTON_STATUS)
        {
            msgBase = new RecPhotonStatus();
        }

        //匹配结果
        if (msgType == MSG_TYPE.REC_MATCH_RESULT)
        {
            msgBase = new RecMatchResult();
        }

        //胜利/失败 -> 结束
        if (msgType == MSG_TYPE.REC_GAME_OVER)
        {
            msgBase = new RecGameOver();
        }

        //角色死亡
        if (msgType == MSG_TYPE.REC_CHAR_DEAD)
        {
            msgBase = new RecCharDead();
        }


        //开始战斗
        if (msgType == MSG_TYPE.REC_START_BATTLE)
        {
            msgBase = new RecStartBattle();
        }

        //房间准备
        if (msgType == MSG_TYPE.REQ_ROOM_READY)
        {
            msgBase = new ReqRoomReady();
        }

        //匹配房间状态( 己方与对方都要发送 )
        if (msgType == MSG_TYPE.REC_ROOM_STATE)
        {
            msgBase = new RecRoomState();
        }

        //普攻
        if (msgType == MSG_TYPE.REC_ATTACK)
        {
            msgBase = new RecAttack();
        }

        //技能打中目标
        if (msgType == MSG_TYPE.REQ_CHAR_ATTACK)
        {
            msgBase = new ReqCharAttack();
        }

        //离开房间
        if (msgType == MSG_TYPE.REC_LEAVE_ROOM)
        {
            msgBase = new RecLeaveRoom();
        }

        //离开房间
        if (msgType == MSG_TYPE.REQ_LEAVE_ROOM)
        {
            msgBase = new ReqLeaveRoom();
        }

        //技能开启
        if (msgType == MSG_TYPE.REC_START_SKILL)
        {
            msgBase = new RecStartSkill();
        }

        //技能开启
        if (msgType == MSG_TYPE.REQ_START_SKILL)
        {
            msgBase = new ReqStartSkill();
        }

        //角色移动结束
        if (msgType == MSG_TYPE.REC_CHAR_MOVE_END)
        {
            msgBase = new RecCharMoveEnd();
        }


        //角色移动
        if (msgType == MSG_TYPE.REC_CHAR_MOVE)
        {
            msgBase = new RecCharMove();
        }

        //加入房间
        if (msgType == MSG_TYPE.REC_JOIN_ROOM)
        {
            msgBase = new RecJoinRoom();
        }

        //加入房间
        if (msgType == MSG_TYPE.REQ_JOIN_ROOM)
        {
            msgBase = new ReqJoinRoom();
        }

        //角色移动结束
        if (msgType == MSG_TYPE.REQ_CHAR_MOVE_END)
        {
            msgBase = new ReqCharMoveEnd();
        }

        //角色移动
        if (msgType == MSG_TYPE.REQ_CHAR_MOVE)
        {
            // ReqCharMove, ReqCharMoveEnd and ReqJoinRoom set SEND in their constructors, and
            // their BuildMessage then returns before reading parameters, so instances created here
            // for those codes keep default field values.
            msgBase = new ReqCharMove();
        }

        if (msgBase != null)
        {
            // Each subclass reads its fields by fixed byte keys with direct casts, so a missing
            // key throws KeyNotFoundException and a value boxed as a different type throws
            // InvalidCastException; neither is caught here.
            msgBase.BuildMessage(parameters);
        }

        return msgBase;
    }

}
