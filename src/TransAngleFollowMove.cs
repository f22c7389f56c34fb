/*
 * Moves a transform along its own right axis at the parameter speed, after turning it once at Init
 * toward the target character by at most _maxRange degrees. The turn happens only when the target
 * has a CharacterBase component; otherwise the heading stays as given.
 */
using UnityEngine;
public class TransAngleFollowMove : TransMoveBase
{
    private Vector2 _dir;
    private float _maxRange = 2;
    private CharacterBase _targetChar;
    private float dot, cos, result;
    private int fuHao = 0;

    public TransAngleFollowMove()
    {
    }

    public override void Init(Transform trans, Transform target, TransMoveParamBase param, bool flipped)
    {
        base.Init(trans, target, param, flipped);

        if (_target != null)
        {
            _targetChar = _target.GetComponent<CharacterBase>();
        }

        if (_targetChar != null)
        {
            // Cosine of the angle between the heading and the direction to the target; both
            // vectors are normalized and the result is clamped so Acos gets a value in [-1, 1].
            dot = Vector2.Dot(_trans.transform.right.normalized, (((Vector2)_targetChar.GetMiddlePosition2D()) - ((Vector2)_trans.transform.position)).normalized);
            cos = Mathf.Acos(Mathf.Clamp(dot, -1f, 1f));
            result = 0;
            // Acos gives an unsigned angle, so the sign comes from whether the target lies above
            // the transform; e.g. a target 30 degrees off and above gives +30, clamped to +2.
            fuHao = (_targetChar.GetMiddlePosition2D().y > _trans.position.y) ? 1 : -1;
            cos = fuHao * cos;
            result = cos * 180 / Mathf.PI;
            if (result > _maxRange)
            {
                result = _maxRange;
            }
            else if (result < -_maxRange)
            {
                result = -_maxRange;
            }
            else
            {
            }
            // Rotates about the transform's own forward axis through its own position, so it turns
            // in place.
            _trans.transform.RotateAround(_trans.transform.position, _trans.forward, result);
        }
        else
        {

        }

    }

    public override void Update()
    {
        base.Update();
        // The heading is never updated after Init, so the path is a straight line.
        _trans.transform.Translate(_trans.right * _param.Speed * Time.deltaTime, Space.World);
    }
}

[System.Serializable]
public class TransAngleFollowMoveParam : TransMoveParamBase
{
}
