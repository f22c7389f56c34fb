/*
 * Moves the transform straight along its right axis at the parameter speed each Update, with no
 * steering; Init only stores the base fields.
 */
using UnityEngine;
public class TransStraightMove : TransMoveBase
{
    private Vector3 _dir;

    public TransStraightMove()
    {
    }

    public override void Init(Transform trans, Transform target, TransMoveParamBase param, bool flipped)
    {
        base.Init(trans, target, param, flipped);
    }

    public override void Update()
    {
        base.Update();
        _trans.transform.Translate(_trans.right * _param.Speed * Time.deltaTime, Space.World);
    }
}
[System.Serializable]
public class TransStraightMoveParam : TransMoveParamBase
{
}
