/*
 * Moves the camera each LateUpdate so the target character sits at viewport point p, easing with
 * SmoothDamp and clamping into horizontal and vertical world ranges. Init assigns the target and
 * can jump the camera there at once. SetRange sets the horizontal bounds and resets IsEntering,
 * which changes how the left bound is applied. CanLateUpdate turns the per-frame update on or off.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour {
    public Camera Camera;
    public CharacterBase target;
    public Vector2 _rangeX;
    public Vector2 _rangeY;
    public Vector2 _edgeX;
    public Vector3 p;
    public bool IsEntering;
    /// <summary>
    /// Set on the first Init so _oldDampTime records dampTime only once.
    /// </summary>
    private bool _initOnce;
    private Vector3 destination;
    public float dampTime = 0.35f;
    private Vector3 _velocity = new Vector3();
    private float _oldDampTime = 0.35f;
    private Vector3 _flipVec = Vector3.zero;

    public void Init(CharacterBase _target, bool now = false) {
        if (!_initOnce) {
            _oldDampTime = dampTime;
            _initOnce = true;
        }
        //垂直方向位置
        p = new Vector3(0.5f, 0.3f);
        //垂直方向范围
        _rangeY = new Vector2(0, 0.2f);
        target = _target;
        if (now) {
            //需记录dampTime(默认值SmoothDamp需要)
            dampTime = _oldDampTime;
            // Adding this gap to the camera position puts the target under viewport point p; p of
            // (0.5, 0.3) is centred horizontally and 30% up from the bottom.
            Vector3 distance =target.GetPlanePosition() - Camera.ViewportToWorldPoint(p);
            Vector3 _taragetPos = transform.position + distance;
            _taragetPos.x = Mathf.Clamp(_taragetPos.x, _rangeX.x, _rangeX.y);
            _taragetPos.y = Mathf.Clamp(_taragetPos.y, _rangeY.x, _rangeY.y);
            _taragetPos.z = transform.position.z;
            transform.position = _taragetPos;
        }
        CanLateUpdate = true;
    }

    void Awake() {
        p = new Vector3(0.5f, 0.3f);
        _rangeY = new Vector2(0, 0.4f);
    }

    /// <summary>
    /// The x is -1 when the target is Flipped and 1 otherwise; with no target it is zero, and y and
    /// z stay zero.
    /// </summary>
    private Vector3 GetP() {
        if (target == null) {
            _flipVec = Vector3.zero;
        } else {
            _flipVec.x = target.Flipped ? -1 : 1;
        }
        return _flipVec;
    }

    private bool _lateUpdate = true;

    public bool CanLateUpdate {
        get {
            return _lateUpdate;
        }
        set {
            _lateUpdate = value;
        }
    }

    void LateUpdate() {
        if (!CanLateUpdate) {
            return;
        }
        LateUpdateLogic();
    }

    void LateUpdateLogic() {
        // Half the visible width: orthographicSize 2.4 on a 1920x1080 screen gives 2.4 * 1.778 ≈
        // 4.27 world units.
        float camHalfWidth = Camera.orthographicSize * ((float)Screen.width / (float)Screen.height);
        _edgeX = new Vector2(transform.position.x - camHalfWidth,transform.position.x + camHalfWidth);
        if (target == null) {
            return;
        }
        // GetP is added here and again below, so the destination shifts two units along x toward
        // the facing side.
        Vector3 distance = target.GetPlanePosition()+GetP() - Camera.ViewportToWorldPoint(p);
		destination = transform.position + distance + GetP();
        if (!IsEntering)
        {
            // Until IsEntering latches, the left clamp bound is the current x, so the camera
            // cannot move left while its left edge is outside _rangeX.x.
            if (_edgeX.x < _rangeX.x)
                destination.x = Mathf.Clamp(destination.x, transform.position.x, _rangeX.y - camHalfWidth);
            else
                IsEntering = true;
        }
        if (IsEntering)
        {
            // Both bounds are inset by half the view width so the visible area stays inside
            // _rangeX.
            destination.x = Mathf.Clamp(destination.x, _rangeX.x + camHalfWidth, _rangeX.y - camHalfWidth);
        }
		destination.y = Mathf.Clamp(destination.y, _rangeY.x, _rangeY.y);
		destination.z = transform.position.z;
		// _velocity carries across frames, which SmoothDamp needs for continuous easing.
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref _velocity, dampTime);
	}

    public void ToTargetPosition() {
        // Jumps straight to the target transform, with no viewport offset and no range clamp.
        transform.position = new Vector3(target.transform.position.x, target.transform.position.y, transform.position.z);
    }

    public void SetRange(Vector2 rangeX)
    {
        _rangeX = rangeX;
        IsEntering = false;
        
    }
}
