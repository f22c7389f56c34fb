/*
 * Builds a movement object and its parameter object from a TransMoveType, mapping the straight and
 * angle-follow types to their classes. CreateTransMove also runs Init, so its result is ready for
 * Update.
 */
using UnityEngine;

public class TransMoveFactory
{

    public TransMoveFactory()
    {

    }

    public static TransMoveBase CreateTransMove(TransMoveType transMoveType, Transform trans, Transform target, TransMoveParamBase param, bool flipped)
    {
        TransMoveBase transMove = null;
        if(transMoveType == TransMoveType.TransStraightMove)
        {
            transMove = new TransStraightMove();
        }
        else if(transMoveType == TransMoveType.TransAngleFollowMove)
        {
            transMove = new TransAngleFollowMove();
        }

        // For any type other than the two handled, transMove stays null and this call throws a
        // NullReferenceException.
        transMove.Init(trans, target, param, flipped);
        return transMove;
    }

    public static TransMoveParamBase CreateTransMoveParam(TransMoveType transMoveType ,float speed)
    {
        TransMoveParamBase param = null;
        if (transMoveType == TransMoveType.TransStraightMove)
        {
            param = new TransStraightMoveParam();
        }
        else if (transMoveType == TransMoveType.TransAngleFollowMove)
        {
            param = new TransAngleFollowMoveParam();
        }
        // As above, an unhandled type leaves param null and this assignment throws.
        param.Speed = speed;
        return param;
    }
}
