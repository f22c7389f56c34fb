/*
 * Move state used when movement stops. On entry it stops the behavior's movement. Each frame it
 * counts idle time while the character is not using a skill, dying or entering, and restarts the
 * count every 2 seconds for characters that send their state.
 */
using UnityEngine;

public class EndMoveState : MoveStateBase
{
    float _endMoveSyncTiming = 2.0f; //结束移动的同步时间

    public override void Enter()
    {
        base.Enter();
        _moveBehavior.EndMove();
    }

    public override void Update()
    {
        base.Update();
        if (_moveBehavior.Character.UsingSkill() == false &&
            _moveBehavior.Character.OneCharacterData.CharacterState != CharacterState.Dying &&
            _moveBehavior.Character.OneCharacterData.CharacterState != CharacterState.Entering)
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

    public override void End()
    {
        base.End();
    }
}
