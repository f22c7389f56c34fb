/*
 * Idle move state that counts time while no skill is in use, resetting the count during a skill
 * and every 2 seconds for characters that send their state.
 */
using Broadcast;
using UnityEngine;

public class NotMoveState : MoveStateBase
{
    float _endMoveSyncTiming = 0; //结束移动的同步时间

    public override void Update()
    {
        base.Update();
        if (!_moveBehavior.Character.UsingSkill())
        {
            _endMoveSyncTiming += Time.deltaTime;

            if (_endMoveSyncTiming >= 2.0f && _moveBehavior.Character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
            {
                _endMoveSyncTiming = 0;
            }
        }
        else
        {
            _endMoveSyncTiming = 0;
        }
    }
}
