/*
 * Moves an object along a launched arc under gravity g, bouncing on a floor at _planePos until its
 * sideways speed has decayed to zero. Play sets the launch velocity and callbacks and enables the
 * component; PlayRandom only rolls random launch and damping values. Each Update decays Vh toward
 * zero and integrates the vertical step. On a falling contact with the floor, it reverses and
 * damps v0, scales Vh, counts the bounce and fires the landing callbacks. Pause freezes the motion
 * without disabling the component.
 */
using UnityEngine;

public class Gravity2 : MonoBehaviour {

    /// <summary>
    /// Vertical acceleration; negative values pull downward in world y.
    /// </summary>
    public float g = -9.8f;
    public float _planePos =-6.0f;

    /// <summary>
    /// Restitution applied to the vertical speed at each bounce; hDrag is the matching multiplier
    /// for Vh.
    /// </summary>
    public float _gravityDrag = 0.5f;
    public float hDrag = 0.3f;

    /// <summary>
    /// Degrees of z rotation per unit of horizontal distance, so the spin slows as Vh decays.
    /// </summary>
    public float Angle;
    /// <summary>
    /// True when the launch Vh was non-negative; tells Update on which side of zero to clamp Vh.
    /// </summary>
    bool VhZheng;

    /// <summary>
    /// Number of floor contacts since the last Play or PlayRandom.
    /// </summary>
    int _tanCount = 0;
    public float AngleSpeed = 0;
    public float Vh=0.5f;

    public float VhDel = 0.5f;
    /// <summary>
    /// v0 is the current vertical speed, with positive meaning upward.
    /// </summary>
    float v2, v0 = 0.0f;

    /// <summary>
    /// Set when the last step did not raise the object. Floor clamping and bounces are applied only
    /// while this is set.
    /// </summary>
    bool _drop = false;

    public bool Drop
    {
        get
        {
            return _drop;
        }
    }

    Vector3 _oldPos;



    void Start()
    {
        _oldPos = transform.position;
    }

    bool vhZheng;

    EventDelegate.Callback _firstTouchPlaneCallBack;
    EventDelegate.Callback _overCallback;

    bool _firstTouchPlane = false;
    bool _over = false;

    /// <summary>
    /// Re-enabling clears these flags but keeps the velocities, the bounce count and the callbacks.
    /// </summary>
    void OnEnable()
    {
        _drop = false;
        _firstTouchPlane = false;
        _over = false;
    }

    public bool Pause = false;

    /// <summary>
    /// Play clears this, so it must be assigned, directly or through ThirdTouchPlaneCallBack, after
    /// Play.
    /// </summary>
    public EventDelegate.Callback _thirdTouchPlaneCallback;
    bool _hasThirdCallback;

    public EventDelegate.Callback ThirdTouchPlaneCallBack
    {
        get
        {
            return _thirdTouchPlaneCallback;
        }
        set
        {
            _thirdTouchPlaneCallback = value;
        }
    }

    void Update()
    {
        if (_over) return;
        if (Pause) return;

        _oldPos = transform.position;

        // Vh moves toward zero by VhDel per second and is clamped there; e.g. Vh 0.5 with VhDel
        // 0.5 stops after one second.
        if (VhZheng)
        {
            Vh -= VhDel * Time.deltaTime;
        }
        else
        {
            Vh += VhDel * Time.deltaTime;
        }

        if (VhZheng) { if (Vh < 0) Vh = 0; }
        else { if (Vh > 0) Vh = 0; }


        float h = v0 * Time.deltaTime + 0.5f * g * Time.deltaTime * Time.deltaTime;
        // Uses the previous frame's falling flag to land exactly on the floor instead of passing
        // below it.
        if (_drop)
        {
            if (transform.position.y + h < _planePos)
            {
                h = _planePos - transform.position.y;
            }
        }

        transform.position += new Vector3(Vh * Time.deltaTime, h, 0);
        transform.localEulerAngles += new Vector3(0, 0, Vh * Time.deltaTime * Angle);
        // Ties count as falling, so a step with no vertical movement still allows a bounce.
        if (transform.position.y <= _oldPos.y)
        {
            _drop = true;
        }
        else
        {
            _drop = false;
        }
        // The speed is advanced after the position, matching the start-of-step speed used for h.
        v0 = v0 + g * Time.deltaTime;

        if (transform.position.y <= _planePos && _drop)
        {
            // E.g. arriving at −8 with _gravityDrag 0.5 leaves at 4.
            v0 = -v0 * _gravityDrag;
            Vh *= hDrag;
            _tanCount++;

            // This fires on the first contact after Play and then not again until the next Play.
            if (!_hasThirdCallback)
            {
                if (_thirdTouchPlaneCallback != null)
                {
                    _thirdTouchPlaneCallback();
                }
                _hasThirdCallback = true;
            }


            if (!_firstTouchPlane)
            {
                if (_firstTouchPlaneCallBack != null)
                {
                    _firstTouchPlaneCallBack();
                }
                _firstTouchPlane = true;
            }

            // Needs at least four contacts and Vh exactly zero, which the clamp in the decay step
            // produces.
            if (_tanCount > 3 && !_over && (Mathf.Abs(Vh) <= 0))
            {
                _over = true;
                if (_overCallback != null)
                {
                    _overCallback();
                }
                _tanCount = 0;
                // Disabling stops Update; the same instance can be launched again with Play.
                this.enabled = false;
            }


        }
    }

    /// <summary>
    /// 播放参数
    /// </summary>
    /// <param name="planePos">平面Y位置</param>
    /// <param name="forceVec">力向量</param>
    public void Play(float planePos, Vector2 forceVec, EventDelegate.Callback firstTouchPlaneCallBack, EventDelegate.Callback overCallback)
    {
        _firstTouchPlane = false;
        _over = false;
        _planePos = planePos;
        // Unlike PlayRandom, this resets every landing flag and enables the component.
        v0 = forceVec.y;
        Vh = forceVec.x;
        VhZheng = Vh >= 0 ? true : false;

        _firstTouchPlaneCallBack = firstTouchPlaneCallBack;
        _overCallback = overCallback;
        this.enabled = true;
        _tanCount = 0;
        Pause = false;
        _hasThirdCallback = false;
        _thirdTouchPlaneCallback = null;
    }

    /// <summary>
    /// 参数
    /// </summary>
    /// <param name="planePos">平面位置</param>
    public void PlayRandom(float planePos,int ran)
    {
        // Only rolls values: the callbacks, _over, Pause and the enabled state keep whatever they
        // had.
        _tanCount = 0;
        _planePos = planePos;
        g = UnityEngine.Random.Range(-20f, -10f);
        AngleSpeed = UnityEngine.Random.Range(10, 20);

        // One time in five, the caller's preset is replaced with a random one from 1 to 5. Any
        // value outside 0 to 5 leaves v0 and Vh unchanged.
        if (UnityEngine.Random.Range(0, 5) == 0)
        {
            ran = UnityEngine.Random.Range(1, 6);
        }

        switch (ran)
        {

            case 0:
                v0 = UnityEngine.Random.Range(-7f, 0.5f);
                Vh = UnityEngine.Random.Range(-2f, 2f);
                break;
            case 1:
                v0 = UnityEngine.Random.Range(0.5f, 9f);
                Vh = UnityEngine.Random.Range(-2f, 2f);
                break;
            case 2:
                v0 = UnityEngine.Random.Range(-2f, 9f);
                Vh = UnityEngine.Random.Range(-4f, -8f);
                break;
            case 3:
                v0 = UnityEngine.Random.Range(-2f, 7f);
                Vh = UnityEngine.Random.Range(5f, 8f);

                break;
            case 4:
                v0 = UnityEngine.Random.Range(-8f, -4f);
                Vh = UnityEngine.Random.Range(-9f, 2f);
                break;
            case 5:
                v0 = UnityEngine.Random.Range(4f, 8f);
                Vh = UnityEngine.Random.Range(1f, 9f);
                break;

        }

        // This second roll replaces the first, so g ends between −20 and −15.
        g = UnityEngine.Random.Range(-20f, -15f);



        // Scaling by Vh ties the spin direction and strength to the launch speed.
        Angle = UnityEngine.Random.Range(-30f, 30f) * Vh;



        VhZheng = Vh >= 0 ? true : false;

        VhDel = UnityEngine.Random.Range(0, 0.1f);
        _gravityDrag = UnityEngine.Random.Range(0.1f, 0.5f);
        hDrag = UnityEngine.Random.Range(0.1f, 0.5f);
    }
}
