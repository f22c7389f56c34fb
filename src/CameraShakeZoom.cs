/*
 * Drives two camera effects from FixedUpdate: a screen shake that swings the transform's local
 * position back and forth, and a slow-motion zoom that lowers Time.timeScale while shrinking the
 * orthographic size toward a point, then restores both. ShakeScreen and SlowAndZoomIn only set
 * shared countdown fields, which FixedUpdate consumes each step, and End resets position and size.
 * Starting a slow zoom cancels a running shake by zeroing its timer. The zoom uses Shakeinit as
 * its home position, so that position comes from the last ShakeScreen call or stays at zero.
 */
using UnityEngine;
using DG.Tweening;

public class CameraShakeZoom : MonoBehaviour
{
    public Camera Camera;
    float ShakeTime;
    float ShakeTimeTemp = 0;
    Vector2 ShakeAmplitude;
    float ShakeAmplitudeTempX = 0;
    float ShakeAmplitudeTempY = 0;
    Vector3 Shakeinit = Vector3.zero;
    Vector2 meicibodongshuaijian = Vector2.zero;
    int times;
    bool damp;
    int _lastPeriod;
    bool InitPos = false;
    public bool IsPlaying
    {
        get
        {
            return SlowTimeDurationTemp > 0 || ShakeTimeTemp > 0;
        }
    }
    private bool _shaking;
    float SlowTimeScale;
    float SlowTimeDuration;
    float SlowTimeDurationTemp;
    float SlowTimeInitTime;
    float slowTimeStayTemp;
    float initCameraSize = 0;
    float initCameraSize2;
    float ZoomScale;
    Vector3 initCameraPos = Vector3.zero;
    Vector3 initCameraPos2 = Vector3.zero;
    Vector3 center = Vector3.zero;
    float _defaultOrthographicSize = 2.4f;

    float SlowZoomCoolDown = 8f;
    float SlowZoomCoolDownTemp = 0;

    public void Init(float defaultOrthographicSize = 2.4f)
    {
        _defaultOrthographicSize = defaultOrthographicSize;
    }

    public bool Shaking
    {
        get
        {
            return _shaking;
        }
        set
        {
            _shaking = value;
        }
    }



    /// <summary>
    /// The shake is split into times swings of duration/times each; e.g. duration 0.4 and times 4
    /// give 0.1 s per swing and a timer of 0.4 + 0.05 = 0.45 s. One damping step (amplitude/times)
    /// is added to the amplitude, and a negative amplitudeX flips the starting side.
    /// </summary>
    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp)
    {

        this.times = times;
        this.damp = damp;
        ShakeTime = duration;
        Vector2 Amplitude = new Vector2(Mathf.Abs(amplitudeX), Mathf.Abs(amplitudeY));
        ShakeTimeTemp = ShakeTime + ShakeTime / times * 0.5f;
        meicibodongshuaijian = Amplitude / times;
        ShakeAmplitude = Amplitude + Amplitude / times;
        if (amplitudeX < 0)
        {
            ShakeAmplitude.x = -ShakeAmplitude.x;
        }
        // The shake is centred on local x and y of 0 with the current z, not on the position at
        // call time.
        Shakeinit = new Vector3(0, 0, transform.localPosition.z);
        _lastPeriod = -1;
        _shaking = true;
    }

    /// <summary>
    /// zoom divides the current orthographic size, so zoom 2 at size 2.4 targets 1.2, which the
    /// clamp in FixedUpdate raises to 1.8. The first 80% of duration zooms in, then stay holds the
    /// view, then the last 20% eases back.
    /// </summary>
    public void SlowAndZoomIn(float timeScale, Vector3 _center, float zoom, float duration, float stay = 0, bool ignoreCamRange = false)
    {
        SlowZoomCoolDownTemp = SlowZoomCoolDown;
        if (duration < 0) duration = 0;

        ShakeTimeTemp = 0;
        // The time scale restored at the end is always 1, not the value in use before this call.
        SlowTimeInitTime = 1;
        SlowTimeScale = timeScale;
        SlowTimeDuration = duration;
        SlowTimeDurationTemp = duration;
        slowTimeStayTemp = stay;
        // A zero or negative duration leaves the countdown at 0, so FixedUpdate never enters the
        // zoom branch.
        if (duration > 0) Time.timeScale = timeScale;
        initCameraSize = Camera.orthographicSize;
        ZoomScale = initCameraSize / zoom;
        initCameraPos = Shakeinit;

        if (ignoreCamRange)
        {
            center = _center;
        }
        else
        {
            // Unless ignoreCamRange is set, the point is clamped to the follower's ranges; only
            // center.x is used later, and there it is held at 0 or more.
            center.x = Mathf.Clamp(_center.x, CameraManager.Instance.CameraFollower._rangeX.x, CameraManager.Instance.CameraFollower._rangeX.y);
            center.y = Mathf.Clamp(_center.y, CameraManager.Instance.CameraFollower._rangeY.x, CameraManager.Instance.CameraFollower._rangeY.y);
        }
    }

    void FixedUpdate()
    {
        // Nothing advances while paused, which also keeps the divisions by timeScale below away
        // from zero.
        if (Time.timeScale <= 0) return;
        if (SlowZoomCoolDownTemp > 0)
        {
            SlowZoomCoolDownTemp -= Time.deltaTime;
        }
        if (ShakeTimeTemp > 0)
        {
            // The factor is the time left in the current swing over the swing length; as the timer
            // falls it runs from 1 to 0, so each swing moves from -amplitude toward +amplitude.
            ShakeAmplitudeTempY = Mathf.Lerp(ShakeAmplitude.y, -ShakeAmplitude.y, ShakeTimeTemp % (ShakeTime / times) / (ShakeTime / times));
            ShakeAmplitudeTempX = Mathf.Lerp(ShakeAmplitude.x, -ShakeAmplitude.x, ShakeTimeTemp % (ShakeTime / times) / (ShakeTime / times));
            if (damp)
            {
                // Near the end of a swing the timer snaps to the swing boundary and the amplitude
                // is mirrored and shrunk by one step, e.g. 0.5 with step 0.1 becomes -0.4;
                // shrinking stops once the size is no more than one step.
                if (Mathf.Abs(ShakeAmplitudeTempY - ShakeAmplitude.y) < meicibodongshuaijian.y)
                {
                    ShakeTimeTemp -= ShakeTimeTemp % (ShakeTime / times);
                    if (Mathf.Abs(ShakeAmplitude.y) > meicibodongshuaijian.y)
                    {
                        ShakeAmplitude.y = -ShakeAmplitude.y + (ShakeAmplitude.y > 0 ? 1 : -1) * meicibodongshuaijian.y;
                        ShakeAmplitude.x = -ShakeAmplitude.x + (ShakeAmplitude.x > 0 ? 1 : -1) * meicibodongshuaijian.x;
                    }
                }
            }
            else
            {
                // _lastPeriod holds which swing the timer is in; on entering a new one only y is
                // flipped, so x sweeps the same way every swing.
                if (_lastPeriod == -1)
                {
                    _lastPeriod = (int)(ShakeTimeTemp / (ShakeTime / times));
                }
                else if (_lastPeriod != (int)(ShakeTimeTemp / (ShakeTime / times)))
                {
                    _lastPeriod = (int)(ShakeTimeTemp / (ShakeTime / times));
                    ShakeAmplitude.y = -ShakeAmplitude.y;
                    ShakeAmplitudeTempY = Mathf.Lerp(ShakeAmplitude.y, -ShakeAmplitude.y, ShakeTimeTemp % (ShakeTime / times) / (ShakeTime / times));
                    ShakeAmplitudeTempX = Mathf.Lerp(ShakeAmplitude.x, -ShakeAmplitude.x, ShakeTimeTemp % (ShakeTime / times) / (ShakeTime / times));
                }
            }
            ShakeTimeTemp -= Time.deltaTime;
            transform.localPosition = new Vector3(Shakeinit.x + ShakeAmplitudeTempX, Shakeinit.y + ShakeAmplitudeTempY, Shakeinit.z);
        }
        if (SlowTimeDurationTemp > 0)
        {
            // The values reached at the end of the zoom-in are saved in initCameraSize2 and
            // initCameraPos2 and become the start of the return.
            if (SlowTimeDurationTemp < SlowTimeDuration * 0.2f)
            {
                if (slowTimeStayTemp > 0)
                {
                    // Dividing by timeScale counts real time, since fixed steps come less often in
                    // real time when slowed. The early return also skips the countdown, so the
                    // hold adds to the total length.
                    slowTimeStayTemp -= Time.deltaTime / Time.timeScale;
                    return;
                }
                // cha rises from 0 to 1 over the last 20%; with duration 1 s and 0.1 s left, 1 -
                // 0.1/0.2 = 0.5, halfway back to normal speed and size.
                float cha = 1 - SlowTimeDurationTemp / (SlowTimeDuration * 0.2f);
                Time.timeScale = Mathf.Lerp(SlowTimeScale, 1, cha);
                Camera.orthographicSize = Mathf.Clamp(Mathf.Lerp(initCameraSize2, _defaultOrthographicSize, cha), 1.8f, 3.4f);

                transform.localPosition = new Vector3(Mathf.Lerp(initCameraPos2.x, initCameraPos.x, cha), initCameraPos2.y, initCameraPos2.z);
            }
            else
            {
                // With duration 1 s and 0.6 s left, cha = 1 - 0.4/0.8 = 0.5. Only x moves toward
                // the target; y and z stay at the home position.
                float cha = 1 - (SlowTimeDurationTemp - SlowTimeDuration * 0.2f) / (SlowTimeDuration * 0.8f);
                Camera.orthographicSize = Mathf.Clamp(Mathf.Lerp(initCameraSize, ZoomScale, cha), 1.8f, 3.4f);
                transform.localPosition = new Vector3(Mathf.Lerp(initCameraPos.x, Mathf.Max(center.x, 0), cha), initCameraPos.y, initCameraPos.z);
                initCameraSize2 = Camera.orthographicSize;
                initCameraPos2 = transform.localPosition;
            }
            SlowTimeDurationTemp -= Time.deltaTime / Time.timeScale;
            if (SlowTimeDurationTemp <= 0)
            {
                Time.timeScale = SlowTimeInitTime;
                End();
            }
        }
    }

    /// <summary>
    /// Returns the camera to the slow-zoom home position and the size set by Init, and clears
    /// Shaking; a shake timer still counting is not stopped.
    /// </summary>
    public void End()
    {
        transform.localPosition = new Vector3(initCameraPos.x, initCameraPos.y, transform.localPosition.z);
        Camera.orthographicSize = _defaultOrthographicSize;
        _shaking = false;
    }
}
