/*
 * Sets up two physics bodies. One is a kinematic Rigidbody2D with a body collider on the AnimaCtrl
 * object, sized by the character's weight. The other is a physics collider on the character root,
 * plus a dynamic Rigidbody2D for stoppable characters that are not obstacles. Existing components
 * are reused and only missing ones are added, and the layer assignment runs once per controller.
 */
using UnityEngine;
public class CharBodyController
{
    private CharacterBase _character;
    private Rigidbody2D _rigidBody;
    private BoxCollider2D _bodyCollider;
    private BoxCollider2D _physicsCollider;
    private Rigidbody2D _physicsRigidBody;
    public BoxCollider2D BodyCollider
    {
        get
        {
            return _bodyCollider;
        }
    }
    public BoxCollider2D PhysicsCollider
    {
        get
        {
            return _physicsCollider;
        }
    }
    private bool _changeLayer = false;

    public void Init(CharacterBase character)
    {
        _character = character;

        _rigidBody = _character.AnimaCtrl.gameObject.GetComponent<Rigidbody2D>();
        if (_rigidBody == null)
        {
            _rigidBody = _character.AnimaCtrl.gameObject.AddComponent<Rigidbody2D>();
        }
        _rigidBody.mass = _character.OneCharacterData.SceneCharacterData.Weight;
        _rigidBody.isKinematic = true;

        _bodyCollider = _character.AnimaCtrl.GetComponent<BoxCollider2D>();
        if (_bodyCollider == null)
        {
            if (_character.CharacterData.HaveCollider)
            {
                #region 创建碰撞  
                _bodyCollider = _character.AnimaCtrl.gameObject.AddComponent<BoxCollider2D>();
                // Sizes scale with Weight / 100: weight 100 gives a box 1.5 wide and 4 high
                // centred at y = 2. The Vector3 values convert to Vector2, so z is dropped.
                _bodyCollider.center = new Vector3(0f, 4 * _character.OneCharacterData.SceneCharacterData.Weight / 100f / 2f, 0f);
                _bodyCollider.size = new Vector3(1.5f * _character.OneCharacterData.SceneCharacterData.Weight / 100f, 4f, 1.5f);
                #endregion
            }
        }
        else
        {
        }
        // DefaultPhysicsCollider takes priority over a BoxCollider2D on the root. A missing
        // collider is created, 1 by 0.4 at y 0.02, only when CanStop is set, and an existing one
        // is enabled to match CanStop.
        if (_character.DefaultPhysicsCollider != null)
        {
            _physicsCollider = _character.DefaultPhysicsCollider;
        }
        else
        {
            _physicsCollider = _character.GetComponent<BoxCollider2D>();
        }
 
        if (_physicsCollider == null)
        {
            if (_character.CharacterData.CanStop)
            {
                #region 创建物理碰撞
                _physicsCollider = _character.gameObject.AddComponent<BoxCollider2D>();
                _physicsCollider.center = new Vector2(0f, 0.02f);
                _physicsCollider.size = new Vector2(1f, 0.4f);
                #endregion
            }
        }
        else
        {
            _physicsCollider.enabled = _character.CharacterData.CanStop;
        }

        // Only stoppable characters that are not obstacles get a dynamic root body, with gravity
        // off and rotation fixed.
        if (_character.CharacterData.CanStop && !_character.CharacterData.IsObstacle)
        {
            _physicsRigidBody = _character.gameObject.GetComponent<Rigidbody2D>();
            if (_physicsRigidBody == null)
            {
                _physicsRigidBody = _character.gameObject.AddComponent<Rigidbody2D>();
            }
            _physicsRigidBody.isKinematic = false;
            _physicsRigidBody.gravityScale = 0;
            _physicsRigidBody.fixedAngle = true;
        }

        // Runs once per controller. The root hierarchy is set to layer 0 and then to 14 for
        // obstacles or 8 otherwise, and DefaultPhysicsCollider's transform gets the same final
        // layer.
        if (!_changeLayer)
        {
            if (_character.CharacterData.IsObstacle)
            {
                _character.transform.ChangeLayer(0, true);
                _character.transform.ChangeLayer(14, false);
                if (_character.DefaultPhysicsCollider != null)
                {
                    _character.DefaultPhysicsCollider.transform.ChangeLayer(14, false);
                }
            }
            else
            {
                _character.transform.ChangeLayer(0, true);
                _character.transform.ChangeLayer(8, false);
                if (_character.DefaultPhysicsCollider != null)
                {
                    _character.DefaultPhysicsCollider.transform.ChangeLayer(8, false);
                }
            }
            _changeLayer = true;
        }
    }
}
