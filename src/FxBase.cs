/*
 * Drives a pooled effect object: Init prepares it, Update counts time since enabling, and after
 * DestroyTime it returns itself to PoolManager under the path given to Init. When ReturnShowObj is
 * set, returning first hides the main visual, shows that object and waits ReturnTime before the
 * real return.
 */
using UnityEngine;

public class FxBase : MonoBehaviour
{
    public float Timing;

    /// <summary>
    /// Seconds before the automatic return.
    /// </summary>
    public float DestroyTime = 1.0f;

    private string _path;

    /// <summary>
    /// Visual that is rotated and later hidden; when unset, Init uses the first child.
    /// </summary>
    public Transform _root;

    public GameObject ReturnShowObj;
    public float ReturnTime;
    private bool _returning;
    private float _returningTiming;

    public bool RandomEulerAngleZ = true;

    

    public void Init(string path, int hitEffectZEulerAngle)
    {
        _path = path;
        if (_root == null)
        {
            _root = transform.GetChild(0);
        }
        if (_root == null)
        {
            _root = transform;
        }
        _root.gameObject.SetActive(true);
        // -999 forces a random angle even when RandomEulerAngleZ is false; any other value is used
        // as the Z angle only when random rotation is off.
        if (RandomEulerAngleZ || hitEffectZEulerAngle == -999)
        {
            _root.localEulerAngles = new Vector3(_root.localEulerAngles.x, _root.localEulerAngles.y, Random.Range(0f, 360f));
        }
        else
        {
            _root.localEulerAngles = new Vector3(_root.localEulerAngles.x, _root.localEulerAngles.y, hitEffectZEulerAngle);
        }

        if (ReturnShowObj != null)
        {
            ReturnShowObj.SetActive(false);
        }

        // Clears the return phase so a reused pooled instance starts fresh.
        _returning = false;
        _returningTiming = 0;
    }

    void OnEnable()
    {
        // Restarts the timer each time the pool reactivates the object.
        Timing = 0;
    }

    void OnDisable()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Timing += Time.deltaTime;
        // A negative DestroyTime disables auto-return. Once the time is reached, Return runs once
        // the return timer is not already running, so _returningTiming counts up to ReturnTime.
        if (!_returning && Timing >= DestroyTime && DestroyTime >= 0)
        {
            Return();
        }

        if (_returning)
        {
            _returningTiming += Time.deltaTime;
            if (_returningTiming >= ReturnTime)
            {
                _reallyReturn();
            }
        }
    }

    /// <summary>
    /// Can also be called directly to end the effect early; with no ReturnShowObj it returns to the
    /// pool at once.
    /// </summary>
    public void Return()
    {
        if (ReturnShowObj != null)
        {
            _returning = true;
            _returningTiming = 0;
            if (_root != null)
            {
                _root.gameObject.SetActive(false);
            }
            ReturnShowObj.SetActive(true);
        }
        else
        {
            _reallyReturn();
        }
    }
    private void _reallyReturn()
    {
        // Hands the object back under _path, which is set only by Init.
        PoolManager.Instance.ReturnResource(_path, gameObject);
    }
}
