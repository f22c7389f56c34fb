/*
 * Simulates a thrown object that falls toward a horizontal floor, bounces with damping, drifts
 * sideways and spins, then stops itself. Play or PlayRandom loads the launch speeds and callbacks
 * and enables the component. Update integrates the motion each frame and calls TouchPlane on every
 * floor contact. TouchPlane fires the first-landing callback once. It fires the over callback, and
 * then disables the component, when a later contact finds the object still on the floor from the
 * previous frame. GetDirection turns a compound direction into a jittered vector, which PlayRandom
 * multiplies by a random power.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gravity : MonoBehaviour {

    /// <summary>
    /// Multiplies Time.deltaTime for the vertical and horizontal motion; the rotation step does not
    /// use it.
    /// </summary>
    public float SpeedScale = 1.0f;

    //引力单位
    public float GravityUnit = 9.8f;

    //重力质量
    public float Mass = 1.0f;

    //垂直阻力
    public float VeticalDrag = 1.5f;

    //地面水平速度衰减比率
    public float PlaneHorizontalSpeedAttenuRate = 0.5f;

    //地面阻力
    public float PlaneDrag = 1.5f;

    //地面垂直水平速度衰减比率
    public float PlaneVeticleSpeedAttenuRate = 0.5f;

    /// <summary>
    /// Down, Up, Left and Right are the primes 2, 3, 5 and 7, and each diagonal is the product of
    /// its two parts, e.g. Left_Up 15 = 5×3. GetDirection recovers the parts by divisibility.
    /// </summary>
    public enum GravityForceDirection
    {
        None = 0,
        Dir_Down = 2,
        Dir_Up = 3,
        Dir_Left = 5,
        Dir_Right = 7,
        Dir_Left_Up = 15,
        Dir_Right_Up = 21,
        Dir_Right_Down = 14,
        Dir_Left_Down = 10,
    }

    public delegate void GravityCallBack();

    /// <summary>
    /// Candidates for the 15% direction override in PlayRandom; Down is not among them.
    /// </summary>
    private static List<GravityForceDirection> RandomDirs = new List<GravityForceDirection>()
    {
        GravityForceDirection.Dir_Up,
        GravityForceDirection.Dir_Left,
        GravityForceDirection.Dir_Right
    };

    /// <summary>
    /// Basis vectors for the four prime directions; GetDirection halves the x components when it
    /// sums them.
    /// </summary>
    private static Dictionary<GravityForceDirection, Vector2> FourDirection = new Dictionary<GravityForceDirection, Vector2>()
    {
        {GravityForceDirection.Dir_Up    , new Vector2(0,1)},
        {GravityForceDirection.Dir_Left  , new Vector2(-1,0)},
        {GravityForceDirection.Dir_Down  , new Vector2(0,-1)},
        {GravityForceDirection.Dir_Right , new Vector2(1,0)},
    };

    /// <summary>
    /// Positive means moving down: Update subtracts the displacement from y, and Play stores the
    /// negated upward force.
    /// </summary>
    public float _veticalSpeed;
    public float _horizontalSpeed;
    public float _rotateSpeed;
    public float _acceleration;

    /// <summary>
    /// Y coordinate of the floor. Landing snaps the object exactly to this value, which TouchPlane
    /// relies on to detect that the object is resting.
    /// </summary>
    public float _planePosY;

    float _deltaPosY;

    /// <summary>
    /// Position at the start of the current frame, compared by TouchPlane against the floor height.
    /// </summary>
    Vector3 _oldPos;
    float _deltaTime;

    bool _hasFirstTouchPlane;

    GravityCallBack _firstTouchPlaneCallBack;

    bool _hasEndTouchPlane;
    GravityCallBack _endTouchScreenCallBack;

    void Update()
    {
        _deltaTime = SpeedScale * Time.deltaTime;

        _oldPos = transform.position;

        // Constant-acceleration step with a net downward acceleration of GravityUnit −
        // VeticalDrag. E.g. speed −10, acceleration 8.3 and dt 0.02 give −0.2 + 0.00166 ≈ −0.198,
        // so the object rises by about 0.198.
        _deltaPosY = _veticalSpeed * _deltaTime + 0.5f * (GravityUnit - VeticalDrag) * _deltaTime * _deltaTime;


        // A landing is when this step would carry the object below the floor.
        if (transform.position.y - _deltaPosY < _planePosY)
        {
            TouchPlane();
            //落地判定
            transform.position = new Vector3(transform.position.x, _planePosY, transform.position.z);
            // Reversing makes the speed upward. Adding the net acceleration (less PlaneDrag) and
            // scaling by 1 − PlaneVeticleSpeedAttenuRate removes energy: arriving at 10 with dt
            // 0.02 and the default fields gives (−10 + 0.136) × 0.5 ≈ −4.93.
            _veticalSpeed = -_veticalSpeed;
            _veticalSpeed = (_veticalSpeed + (GravityUnit - VeticalDrag - PlaneDrag) * _deltaTime) * (1.0f - PlaneVeticleSpeedAttenuRate);

            _horizontalSpeed = _horizontalSpeed * (1.0f - PlaneHorizontalSpeedAttenuRate);
            // Equivalent to multiplying by PlaneHorizontalSpeedAttenuRate, so with 0.5 both the
            // horizontal speed and the spin speed halve on each contact.
            _rotateSpeed -= _rotateSpeed * (1 - PlaneHorizontalSpeedAttenuRate);
        }
        else
        {
            // In flight the displacement is applied first and the speed advanced after, so the
            // displacement uses the speed from the start of the frame.
            transform.position -= new Vector3(0, _deltaPosY, 0);
            _veticalSpeed = _veticalSpeed + (GravityUnit - VeticalDrag) * _deltaTime;
        }

        transform.position += new Vector3(_horizontalSpeed * _deltaTime, 0, 0);

        // Spin uses unscaled Time.deltaTime, in degrees per second around the z axis.
        transform.localEulerAngles += new Vector3(0, 0, _rotateSpeed * Time.deltaTime);
    }

    /// <param name="planePosY">平面位置</param>
    /// <param name="forceVec">抛物线的力</param>
    /// <param name="timeScale">速度</param>
    /// <param name="firstTouchPlaneCallBack">第一次落地回调</param>
    public void Play(float planePosY, Vector2 forceVec, float initRotateSpeed, float timeScale, GravityCallBack firstTouchPlaneCallBack, GravityCallBack overCallback)
    {
        // Resets the landing flags below so both callbacks can fire again for this throw; motion
        // starts from the object's current position.
        _planePosY = planePosY;
        // Negated because _veticalSpeed counts downward as positive.
        _veticalSpeed = -forceVec.y;
        _horizontalSpeed = forceVec.x;
        _rotateSpeed = initRotateSpeed;

        _firstTouchPlaneCallBack = firstTouchPlaneCallBack;
        _endTouchScreenCallBack = overCallback;

        _hasFirstTouchPlane = false;
        _hasEndTouchPlane = false;

        // Update, and so TouchPlane, runs only while enabled; TouchPlane turns this off again at
        // the end.
        this.enabled = true;
    }

    //随机跳动
    float _forceLv;
    float _random;

    public void PlayRandom(float planePosY, GravityForceDirection dir, GravityCallBack firstTouchPlaneCallBack, GravityCallBack overCallback, bool flipped,float breakRate=1)
    {
        // Random.Range(0, 21) is the integer overload, giving 0 to 20. The tiers weight level 1 at
        // 9/21, level 2 at 4/21, level 3 at 3/21, levels 4 and 5 at 2/21 each, and level 6 at
        // 1/21.
        _forceLv = 0.0f;
        _random = Random.Range(0, 21);

        if (_random <= 8)
        {
            _forceLv = 1.0f;
        }
        else if (_random <= 12)
        {
            _forceLv = 2.0f;
        }
        else if (_random <= 15)
        {
            _forceLv = 3.0f;
        }
        else if (_random <= 17)
        {
            _forceLv = 4.0f;
        }
        else if (_random <= 19)
        {
            _forceLv = 5.0f;
        }
        else if (_random <= 20)
        {
            _forceLv = 6.0f;
        }

        // The spin magnitude lies between 200·(level−1) and 200·level, with a random sign. Level 3
        // gives −600…−400 or 400…600 degrees per second.
        float rot = Random.Range(0, 2) == 0 ? Random.Range(_forceLv * -200, _forceLv * -200 + 200) : Random.Range(_forceLv * 200 - 200, _forceLv * 200);

        // 15 of the 100 integer outcomes replace the requested direction with Up, Left or Right.
        if (Random.Range(0, 100) < 15)
        {
            dir = RandomDirection();
        }
        _forceLv = 0.0f;
        // A second, independent level roll for launch power, weighted 11/21, 4/21, 2/21, 2/21 and
        // 2/21 for levels 1 to 5.
        _random = Random.Range(0, 21);

        if (_random <= 10)
        {
            _forceLv = 1.0f;
        }
        else if (_random <= 14)
        {
            _forceLv = 2.0f;
        }
        else if (_random <= 16)
        {
            _forceLv = 3.0f;
        }
        else if (_random <= 18)
        {
            _forceLv = 4.0f;
        }
        else if (_random <= 20)
        {
            _forceLv = 5.0f;
        }
        // Level 2 with breakRate 1 gives a power between 9 and 11.
        float power = Random.Range(6.0f + _forceLv * 1.5f, 8.0f + _forceLv * 1.5f) * breakRate;

        // Integer overload: GravityUnit becomes a whole value from 18 to 24 and keeps it for later
        // Play calls.
        GravityUnit = Random.Range(18, 25);

        Play(planePosY, GetDirection(dir, flipped) * power, rot, 0, firstTouchPlaneCallBack, overCallback);
    }

    void TouchPlane()
    {
        // The first contact only reports the landing; ending needs a later contact.
        if (!_hasFirstTouchPlane)
        {
            if (_firstTouchPlaneCallBack != null)
            {
                _firstTouchPlaneCallBack();
            }
            _hasFirstTouchPlane = true;
        }
        else
        {
            if (!_hasEndTouchPlane)
            {
                // Exact equality holds when the previous frame also snapped to the floor, meaning
                // the last bounce was too weak to lift the object off within one frame.
                if (_oldPos.y == _planePosY)
                {
                    if (_endTouchScreenCallBack != null)
                    {
                        _endTouchScreenCallBack();
                    }
                    this.enabled = false;
                    _hasEndTouchPlane = true;
                }
            }
        }
    }

    public static GravityForceDirection RandomDirection()
    {
        // The integer Range has an exclusive maximum, so each of the three entries has an equal
        // chance.
        var dir = RandomDirs[Random.Range(0, RandomDirs.Count)];
        return dir;
    }

    public static Vector2 GetDirection(GravityForceDirection dir, bool fliped)
    {
        List<GravityForceDirection> options = new List<GravityForceDirection>();

        foreach (var option in FourDirection.Keys)
        {
            // A key is a component when it divides the direction value. None (0) is divisible by
            // all four, so its sum is (0, 0).
            if ((int)dir % (int)option == 0)
            {
                options.Add(option);
            }
        }

        Vector2 vec = new Vector2(0, 0);
        foreach (var option in options)
        {
            // Horizontal keys add ±0.5 and vertical keys add ±1; Right_Up 21 gives (0.5, 1).
            vec = new Vector2(vec.x + FourDirection[option].x * 0.5f, vec.y + FourDirection[option].y);
        }

        Vector2 dirVec = new Vector2(1, 1);
        // Each axis is randomized between a slight opposite value and the component, or within
        // ±0.25 when the component is zero. Right_Up yields x in −0.1…0.5 and y in 0.1…1.
        if (vec.x > 0)
        {
            dirVec = new Vector2(Random.Range(-0.1f, (vec.x)), dirVec.y);
        }
        else if (vec.x < 0)
        {
            dirVec = new Vector2(Random.Range(vec.x, 0.1f), dirVec.y);
        }
        else
        {
            dirVec = new Vector2(Random.Range(-0.25f, 0.25f), dirVec.y);
        }

        if (vec.y > 0)
        {
            dirVec = new Vector2(dirVec.x, Random.Range(0.1f, vec.y));
        }
        else if (vec.y < 0)
        {
            dirVec = new Vector2(dirVec.x, Random.Range(vec.y, 0.1f));
        }
        else
        {
            dirVec = new Vector2(dirVec.x, Random.Range(-0.25f, 0.25f));
        }

        // Flipping mirrors only the horizontal component.
        dirVec = new Vector2((fliped ? -1 : 1) * dirVec.x, dirVec.y);

        return dirVec;
    }
}
