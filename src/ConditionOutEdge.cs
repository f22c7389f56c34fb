/*
 * Condition that passes when the character's x lies outside the horizontal span the orthographic
 * camera shows around the camera follower.
 */
using UnityEngine;

public class ConditionOutEdge : CharacterConditionBase
{
    private float _cameraBanLength;
    public override void Init(StateBase state, StateBase toState, ConditionType conditionType, ConditionParamBase param)
    {
        base.Init(state, toState, conditionType, param);
    }

    public override bool Pass()
    {
        // Half the visible width is orthographicSize times the aspect ratio: size 5 at 1920x1080
        // gives about 8.89.
        _cameraBanLength = CameraManager.Instance.Camera.orthographicSize * ((float)Screen.width / Screen.height);

        // Both edges are strict, so a character exactly on the edge still counts as inside.
        if (_character.GetPosition2D().x < CameraManager.Instance.CameraFollower.transform.localPosition.x - _cameraBanLength ||
            _character.GetPosition2D().x > CameraManager.Instance.CameraFollower.transform.localPosition.x + _cameraBanLength)
        {
            return true;
        }

        return false;
    }
}
