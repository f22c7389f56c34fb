/*
 * Turns a touch on an on-screen stick into two axis values written to SimInput. OnPress calls Hold
 * and captures the touch on press; on release it calls Release, which zeroes the axes and moves
 * the stick back to its origin or fixed spot. While pressed, Update reads the finger position and
 * gets a direction from FreedomMode or FixedMode. It then applies dead zones and locks, clamps the
 * length to 1, optionally snaps to 4 or 8 directions, and moves and rotates the knob before
 * setting both axes. Start turns RadiusTrans and LimitTrans into screen points, which the
 * first-touch placement compares with the finger.
 */
using UnityEngine;

public class VirtualJoystick : MonoBehaviour
{
    public Camera cameraObject;
    public GameObject knob;
    public bool alwaysShowKnob;

    public Sprite PressSprite;
    public Sprite ReleaseSprite;

    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    bool _isPressing;

    /// <summary>
    /// Set by Hold and cleared by the mode method after placement, so the stick is placed once for
    /// each press.
    /// </summary>
    bool _isFirstTouch;//是否是第一次按下
    /// <summary>
    /// When true and the finger has not moved, the direction is held at zero.
    /// </summary>
    bool _needStandWhenStart;//是否是在搓杆范围内第一次开始按下

    bool _stayOldState;//是否是手指在滑动
    Vector3 _oldTouchPos;//之前手指位置

    //手指活动范围
    public Transform LimitTrans;
    /// <summary>
    /// Screen-space limit taken from LimitTrans in Start; a first touch beyond it is clamped to the
    /// limit's row or column.
    /// </summary>
    float _xLimit;
    float _yLimit;

    //中心圆范围
    public Transform RadiusTrans;
    /// <summary>
    /// Screen-space centre taken from RadiusTrans in Start; it splits first touches into regions.
    /// </summary>
    float _radiusX;
    float _radiusY;

    //固定位置
    public Transform FixedPos;

    //手指位置
    Vector3 _holdPosition;
    //虚拟摇杆方向
    Vector3 _dir;
    //总代码将输出的轴向 x y
    public string axisX = "Horizontal";
    public string axisY = "Vertical";

    public bool lockX;
    public bool lockY;
    /// <summary>
    /// Components whose absolute value is below the dead value become 0 before the length is
    /// clamped.
    /// </summary>
    public float deadX;
    public float deadY;

    //摇杆距离中心的最大距离
    public float knobMoveScale = 1f;
    //刚开始时摇杆的角度
    float _knobInitAngle;
    /// <summary>
    /// Null when no touch is captured; Update then keeps whatever SetHoldPosition stored.
    /// </summary>
    UICamera.MouseOrTouch _touch;


    //总输出方向：固定方向 or 自由方向
    public bool IsFixedMode;
    //4方向改变
    public bool Is4DirCtrl;
    //8方向改变
    public bool Is8DirCtrl;
    //是否显示测试按钮
    public bool ShowTestBtn;

    //轮盘状态改变的FourDir,EightDir,AllDir按钮
    public UILabel FourDir;
    public UILabel EightDir;
    public UILabel AllDir;
    //轮盘状态改变按钮
    public UILabel ChangeState;

    void Start()
    {
        _isFirstTouch = false;
        _needStandWhenStart = false;
        _stayOldState = false;
        // Read before Release, so the knob's rotation stays offset from its authored angle.
        _knobInitAngle = knob.transform.localRotation.eulerAngles.z;
        // Puts the stick in its released look and position and zeroes both axes before any input.
        Release();


        if (cameraObject == null)
        {
            cameraObject = HudRoot.Instance.UICamera;
        }
        // Cached once here; later placement compares finger screen positions with these values.
        Vector3 pos = cameraObject.WorldToScreenPoint(RadiusTrans.position);
        _radiusX = pos.x;
        _radiusY = pos.y;

        Vector3 limit = cameraObject.WorldToScreenPoint(LimitTrans.position);
        _xLimit = limit.x;
        _yLimit = limit.y;

        //显示测试按钮
        if (!ShowTestBtn)
        {
            FourDir.gameObject.SetActive(false);
            EightDir.gameObject.SetActive(false);
            AllDir.gameObject.SetActive(false);
            ChangeState.gameObject.SetActive(false);
        }
        else
        {
            FourDir.gameObject.SetActive(true);
            EightDir.gameObject.SetActive(true);
            AllDir.gameObject.SetActive(true);
            ChangeState.gameObject.SetActive(true);
        }
    }

    public bool IsPressing
    {
        get
        {
            return _isPressing;
        }
    }

    public Vector3 Dir
    {
        get
        {
            return _dir;
        }
    }

    //手指位置
    public void SetHoldPosition(Vector3 value)
    {
        _holdPosition = value;
    }

    void Update()
    {
        if (!_isPressing)
        {
            return;
        }
        // A captured touch overrides the position given to SetHoldPosition.
        if (_touch != null)
        {
            _holdPosition = _touch.pos;
        }

        //自由输出方向 or 固定输出方向
        if (!IsFixedMode)
        {
            FreedomMode();
        }
        else
        {
            FixedMode();
        }

        //死区
        if (lockX || Mathf.Abs(_dir.x) < deadX)
        {
            // For example, with deadX 0.2 an x of 0.15 becomes 0.
            _dir.x = 0;
        }
        if (lockY || Mathf.Abs(_dir.y) < deadY)
        {
            _dir.y = 0;
        }
        //距离限制
        if (_dir.magnitude > 1)
        {
            // The clamp keeps the direction's length at most 1: (3, 4) becomes (0.6, 0.8).
            _dir.Normalize();
        }

        // The snapping bands below test the raw angle. _knobInitAngle is added only when the knob
        // is rotated.
        float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg;
        //转4方向
        if (Is4DirCtrl)
        {
            // Below a length of 0.5 the knob is hidden and the output is zero; this applies only
            // in the snapping modes.
            if (_dir.magnitude > 0.5f)
            {
                knob.SetActive(true);

                // Atan2 gives angles in -180..180; each band rewrites the angle into its own band,
                // so later checks do not match again. For example, (-0.7, -0.7) gives -135, which
                // falls in the down band, not the left one.
                if (angle >= 45f && angle < 135f)
                {
                    _dir = new Vector3(0, 1, 0);
                    angle = 90f;
                }
                if (angle >= -135f && angle < -45f)
                {
                    _dir = new Vector3(0, -1, 0);
                    angle = -90f;
                }
                if (angle >= 135f && angle <= 180f || angle >= -180f && angle < -135f)
                {
                    _dir = new Vector3(-1, 0, 0);
                    angle = 180f;
                }
                if (angle >= -45f && angle < 45f)
                {
                    _dir = new Vector3(1, 0, 0);
                    angle = 0f;
                }
            }
            else
            {
                knob.SetActive(false);
                _dir = Vector3.zero;
            }
        }

        //转8方向
        if (Is8DirCtrl)
        {
            // If both flags are set, this pass runs on the 4-direction result and leaves it
            // unchanged, since 0, ±90 and 180 fall in matching bands.
            if (_dir.magnitude > 0.5f)
            {
                knob.SetActive(true);

                if (angle >= -22.5f && angle < 22.5f)
                {
                    _dir = new Vector3(1, 0, 0);
                    angle = 0f;
                }
                if (angle >= 22.5f && angle < 67.5f)
                {
                    // Diagonals are built with length 1.414 and shrunk later: an angle of 30 gives
                    // (1, 1), which becomes (0.707, 0.707).
                    _dir = new Vector3(1, 1, 0);
                    angle = 45f;
                }
                if (angle >= 67.5f && angle < 112.5f)
                {
                    _dir = new Vector3(0, 1, 0);
                    angle = 90f;
                }
                if (angle >= 112.5f && angle <= 157.5f)
                {
                    _dir = new Vector3(-1, 1, 0);
                    angle = 135f;
                }
                if (angle >= -67.5f && angle < -22.5f)
                {
                    _dir = new Vector3(1, -1, 0);
                    angle = -45f;
                }
                // The band edges overlap at -112.5 and -157.5; the first matching check wins, so
                // -112.5 maps to down.
                if (angle >= -112.5f && angle < -67.5f)
                {
                    _dir = new Vector3(0, -1, 0);
                    angle = -90f;
                }
                if (angle >= -157.5f && angle <= -112.5f)
                {
                    _dir = new Vector3(-1, -1, 0);
                    angle = -135f;
                }
                if (angle >= -180f && angle < -157.5f || angle > 157.5f && angle <= 180f)
                {
                    _dir = new Vector3(-1, 0, 0);
                    angle = 180f;
                }
            }
            else
            {
                knob.SetActive(false);
                _dir = Vector3.zero;
            }
        }
        if (_dir.magnitude > 1)
        {
            _dir.Normalize();
        }

        // The knob moves by direction times scale: (0.6, 0.8) with a scale of 50 puts it at (30,
        // 40, 0).
        knob.transform.localPosition = _dir * knobMoveScale;
        knob.transform.localRotation = Quaternion.AngleAxis(angle + _knobInitAngle, Vector3.forward);
        // Each axis lies in -1..1 because the length was clamped to 1.
        SimInput.SetAxis(axisX, _dir.x);
        SimInput.SetAxis(axisY, _dir.y);
    }

    public void Hold()
    {
        _isFirstTouch = true;

        _isPressing = true;
        // Requires a UI2DSprite on this same object; a press shows it at full alpha and 152 px.
        GetComponent<UI2DSprite>().nextSprite = PressSprite;
        GetComponent<UI2DSprite>().alpha = 1.0f;
        GetComponent<UI2DSprite>().width = 152;
        GetComponent<UI2DSprite>().height = 152;
        if(!alwaysShowKnob)
            knob.SetActive(true);
    }

    public void Release()
    {
        _isPressing = false;
        //自由输出效果图
        if (!IsFixedMode)
        {
            // A released free stick goes back to the local origin at 152 px; a fixed one goes to
            // FixedPos at 120 px.
            GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
            GetComponent<UI2DSprite>().alpha = 0.4f;
            GetComponent<UI2DSprite>().width = 152;
            GetComponent<UI2DSprite>().height = 152;
            //把 VirtualJoystick 移回原点
            transform.localPosition = Vector3.zero;
        }
        //固定输出效果图
        else
        {
            GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
            GetComponent<UI2DSprite>().alpha = 0.4f;
            GetComponent<UI2DSprite>().width = 120;
            GetComponent<UI2DSprite>().height = 120;
            //把 VirtualJoystick 移到固定位置
            transform.localPosition = FixedPos.localPosition;
        }

        // A knob that is always shown stays visible but is recentred.
        if (!alwaysShowKnob)
            knob.SetActive(false);
        else
            knob.transform.localPosition = Vector3.zero;


        // Zeroing here means a released stick gives no input, because Update stops running until
        // the next press.
        _dir = Vector3.zero;
        SimInput.SetAxis(axisX, 0);
        SimInput.SetAxis(axisY, 0);
    }

    //总代码的按下时打开，松下时关闭
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            Hold();
            // The touch is captured after Hold, which sets the first-touch flag. The next Update
            // reads _touch.pos when it is set.
            _touch = UICamera.currentTouch;
        }
        else
        {
            Release();
            _touch = null;
        }
    }

    //按下虚拟摇杆的时候确定虚拟摇杆根据什么前提让其在自定义的位置活动
    void FreedomMode()
    {
        if (cameraObject == null)
        {
            cameraObject = HudRoot.Instance.UICamera;
        }
        // The finger's position in world space, compared later with the stick's position.
        Vector3 OriginPos = cameraObject.ScreenToWorldPoint(_holdPosition);
        if (_isFirstTouch)
        {
            //记录按下时手指的初始位置
            _oldTouchPos = _holdPosition;
            // The first matching region decides placement. Take a centre of (200, 200) and a limit
            // of (600, 500). A touch at (100, 100) snaps to RadiusTrans, (400, 100) follows the
            // finger's x at the centre row, and (400, 300) jumps under the finger. A touch at
            // (400, 700) follows x along the limit row, and (700, 700) snaps to LimitTrans.
            if (_holdPosition.x < _radiusX && _holdPosition.y < _radiusY)
            {
                //把 VirtualJoystick 移动到中间坐标值 RadiusPos
                transform.localPosition = RadiusTrans.localPosition;
                _needStandWhenStart = false;
            }
            else if (_holdPosition.x >= _radiusX && _holdPosition.x <= _xLimit && _holdPosition.y < _radiusY)
            {
                //把 VirtualJoystick 移动到手指按下的坐标值
                transform.position = OriginPos;
                transform.localPosition = new Vector3(transform.localPosition.x, RadiusTrans.localPosition.y, 0f);
                _needStandWhenStart = false;
            }
            else if (_holdPosition.y >= _radiusY && _holdPosition.y <= _yLimit && _holdPosition.x < _radiusX)
            {
                //把 VirtualJoystick 移动到手指按下的坐标值
                transform.position = OriginPos;
                transform.localPosition = new Vector3(RadiusTrans.localPosition.x, transform.localPosition.y, 0);
                _needStandWhenStart = false;
            }
            else if (_holdPosition.x >= _radiusX && _holdPosition.x <= _xLimit && _holdPosition.y >= _radiusY && _holdPosition.y <= _yLimit)
            {
                //把 VirtualJoystick 移动到手指按下的坐标值
                transform.position = OriginPos;
                // Only a touch inside the free rectangle sets this flag; the stick then sits under
                // the finger.
                _needStandWhenStart = true;
            }
            else if (_holdPosition.x <= _xLimit && _holdPosition.y >= _yLimit)
            {
                if (_holdPosition.x >= _radiusX)
                {
                    //把 VirtualJoystick 移动到手指按下的坐标值
                    transform.position = new Vector3(OriginPos.x, LimitTrans.position.y, 0f);
                    _needStandWhenStart = false;
                }
                else
                {
                    //把 VirtualJoystick 移动到最上边的中间坐标值
                    transform.position = new Vector3(RadiusTrans.position.x, LimitTrans.position.y, 0f);
                    _needStandWhenStart = false;
                }
            }
            else if (_holdPosition.y <= _yLimit && _holdPosition.x >= _xLimit)
            {
                if (_holdPosition.y >= _radiusY)
                {
                    transform.position = new Vector3(LimitTrans.position.x, OriginPos.y, 0f);
                    _needStandWhenStart = false;
                }
                else
                {
                    transform.position = new Vector3(LimitTrans.position.x, RadiusTrans.position.y, 0);
                    _needStandWhenStart = false;
                }
            }
            else if (_holdPosition.x >= _xLimit && _holdPosition.y >= _yLimit)
            {
                //把 VirtualJoystick 移动到最大范围
                transform.localPosition = LimitTrans.localPosition;
                _needStandWhenStart = false;
            }
            // Cleared so placement does not run again during this press.
            _isFirstTouch = false;
        }


        //判断手指是否在滑动
        if (_holdPosition != _oldTouchPos)
        {
            // Any finger movement clears the hold flag for the rest of the press.
            _oldTouchPos = _holdPosition;
            _stayOldState = false;
            _needStandWhenStart = false;
        }
        else
        {
            _stayOldState = true;
        }
        // The direction is zero only while the flag holds and the finger has not moved. Otherwise
        // it is 4 times the world offset from stick to finger: (0.1, 0.2) becomes (0.4, 0.8), and
        // Update clamps any length over 1.
        if (_needStandWhenStart && _stayOldState)
        {
            _dir = Vector3.zero;
        }
        else
        {
            //转化成世界坐标值
            _dir = (OriginPos - transform.position) * 4;
            _dir.z = 0;
        }
    }

    //固定虚拟摇杆位置
    void FixedMode()
    {
        if (cameraObject == null)
        {
            cameraObject = HudRoot.Instance.UICamera;
        }
        Vector3 OriginPos = cameraObject.ScreenToWorldPoint(_holdPosition);

        if (_isFirstTouch)
        {
            //记录按下时手指的初始位置
            _oldTouchPos = _holdPosition;
            // Only a first touch at or beyond both limits moves the stick, to FixedPos; otherwise
            // it stays where Release put it.
            if (_holdPosition.x >= _xLimit && _holdPosition.y >= _yLimit)
            {
                //手指初次按下虚拟摇杆固定位置的左下，即把 VirtualJoystick 移动到最大固定的位置
                transform.localPosition = FixedPos.localPosition;
                _needStandWhenStart = false;
            }
            _isFirstTouch = false;
        }

        //判断手指是否在滑动
        if (_holdPosition != _oldTouchPos)
        {
            _oldTouchPos = _holdPosition;
            _stayOldState = false;
            _needStandWhenStart = false;
        }
        else
        {
            _stayOldState = true;
        }
        // The same hold-at-zero rule as in free mode.
        if (_needStandWhenStart && _stayOldState)
        {
            _dir = Vector3.zero;
        }
        else
        {
            //转化成世界坐标值
            _dir = (OriginPos - transform.position) * 4;
            _dir.z = 0;
        }
    }


    //按下切换调试总方向按钮
    //按下4方向
    public void Invoke_Test4Dir()
    {
        // The test buttons make 4-direction, 8-direction and free snapping mutually exclusive.
        Is4DirCtrl = true;
        Is8DirCtrl = false;
    }
    //按下8方向
    public void Invoke_Test8Dir()
    {

        Is4DirCtrl = false;
        Is8DirCtrl = true;
    }
    //按下自由方向
    public void Invoke_Test360Dir()
    {

        Is4DirCtrl = false;
        Is8DirCtrl = false;
    }
    //调试轮盘改变状态按钮
    public void Invoke_ChangeJoyStickState()
    {
        // Takes effect in the next Update and in the next Release, which picks the rest position
        // from this flag.
        IsFixedMode = !IsFixedMode;
    }
}
