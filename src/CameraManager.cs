/*
 * Holds the static Instance, set in Awake, for camera effects. It sets the base zoom, runs two
 * shaker components under a priority rule, and toggles screen filters with timed auto-off.
 * Director moves and the combat zoom animate with DOTween. They disable CameraFollower so its
 * LateUpdate does not fight the tween, and re-enable it when they complete.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour {
	
	public Camera Camera;
	public CameraFollower CameraFollower;
	public CameraShakeZoom CameraShakeZoom;
    public CameraShakeZoom2 CameraShakeZoom2;
    public static CameraManager Instance;
    /// <summary>
    /// Priority of the shake last started on each shaker, compared against new requests.
    /// </summary>
    private int _endYouXianLv;
    private int _endYouXianLv2;

    public float OrthographicSize {
        get {
            return _orthographicSize;
        }
    }
    void Awake()
    {
        Instance = this;
    }
    public void SetOrthographicSize(float size)
    {
        // Base size is kept for StopCameraDirectorMove and passed to both shakers' Init.
        _orthographicSize = size;
        CameraShakeZoom.Init(_orthographicSize);
        CameraShakeZoom2.Init(_orthographicSize);
        Camera.orthographicSize = _orthographicSize;
    }

    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp,int youXianLv=1)
    {

        // A request is dropped only while a shake plays with a higher stored priority; running 3
        // rejects 2 but is replaced by 3 or 4.
        if (CameraShakeZoom.IsPlaying&&_endYouXianLv>youXianLv)
        {
            return;
        }
        if (CameraShakeZoom.Shaking)
        {
            // The running shake is ended and the priority reset to 1 before the new one starts.
            CameraShakeZoom.End();
            _endYouXianLv = 1;
        }
        CameraShakeZoom.ShakeScreen(amplitudeX, amplitudeY, duration, times, damp);
        _endYouXianLv = youXianLv;
    }

    public void ShakeScreen2(float amplitudeX, float amplitudeY, float duration, int times, bool isFixed = true, ShakeType shakeType = ShakeType.ShakePosition, int youXianLv = 1)
    {
        // Same rule as ShakeScreen, applied to the second shaker with its own priority field.
        if (CameraShakeZoom2.Shakeing&&_endYouXianLv2>youXianLv)
        {
            return;
        }
        if (CameraShakeZoom2.Shakeing)
        {
            CameraShakeZoom2.End();
            _endYouXianLv2 = 1;
        }
        CameraShakeZoom2.ShakeScreen(amplitudeX, amplitudeY, duration, times, isFixed, shakeType);
        _endYouXianLv2 = youXianLv;
    }

    
    public void ShakeScreenRandom(Vector2 amplitudeX, Vector2 amplitudeY, Vector2 duration, Vector2 times, bool damp)
    {
        // Each value is drawn from an (x, y) pair; the int overload of Random.Range excludes
        // times.y. This path does not check or update the shake priority.
        CameraShakeZoom.ShakeScreen(Random.Range(amplitudeX.x, amplitudeX.y), Random.Range(amplitudeY.x, amplitudeY.y), Random.Range(duration.x, duration.y), Random.Range((int)times.x, (int)times.y), damp);
    }

	public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration, float stay = 0, bool ignoreCamRange = false){
        CameraShakeZoom.SlowAndZoomIn(timeScale, center, zoom, duration, stay, ignoreCamRange);
	}

    public void SetRangeX(Vector2 rangeVec) {
        CameraFollower.SetRange(rangeVec);
    }

    Vector3 _cameraDirectorOldPos;
    Tweener _sizeTweener;
    float _tweenValue;
    public void CameraDirectorMove(Vector3 movePos, float size, float duration,TweenCallback callback) {
        // The position before the move is saved for StopCameraDirectorMove to return to.
        _cameraDirectorOldPos = CameraFollower.transform.localPosition;
        CameraFollower.enabled = false;
        // Any running tweens on the follower transform are killed so only this move drives it.
        CameraFollower.transform.DOKill();
        if (callback!=null)
        {
            CameraFollower.transform.DOLocalMove(movePos, duration).OnComplete(callback);
        }
        else
        {
            CameraFollower.transform.DOLocalMove(movePos, duration);
        }
        // A size of -99 means keep the current zoom; an equal size also skips the tween.
        if (size!=-99&&size!=Camera.orthographicSize)
        {
            if (_sizeTweener != null)
            {
                // The previous size tween is killed so two tweens never write the camera size.
                _sizeTweener.Kill();
            }
            _tweenValue = Camera.orthographicSize;
            // Each tweened value is written into _tweenValue by ChangeCurValue and copied to the
            // camera by UpdateDisplay on every update.
            _sizeTweener = DOTween.To(ChangeCurValue, Camera.orthographicSize, size, duration)
                 .SetEase(Ease.Linear)
                .OnUpdate(
                 UpdateDisplay
                );
        }
    }

    public void ChangeCurValue(float value)
    {
        _tweenValue = value; 
    }

    void UpdateDisplay()
    {
        Camera.orthographicSize = (float)_tweenValue;
    }

    public void StopCameraDirectorMove() {
            // Returns over 0.5 seconds to the saved position and base size, and re-enables the
            // follower when the move completes.
            CameraDirectorMove(_cameraDirectorOldPos, _orthographicSize, 0.5f, ()=>{ CameraFollower.enabled = true;});
    }




    /// <summary>
    /// Base size stays 2.4 until SetOrthographicSize is called.
    /// </summary>
    float _orthographicSize=2.4f;
    //——————————————————镜头战斗模式——————————————————————————
    bool _featureing;
    float _oldFeatureValue;
    float _curFeatureValue;
    Vector3 _oldFeaturePos;
    float _endFeatureValue=1.5f;
    float _featureDuration = 0.5f;
    float _featureWaitTime = 0.5f;
    float _featureOverTime = 0.5f;
    TweenCallback _enterCallBack;
    TweenCallback _waitCallBack;
    TweenCallback _featureEndCallback;
    public PanelEffect FeaturePos;
    /// <summary>
    /// Runs in two phases. First, size tweens from the current value to featureValue over duration
    /// while FeaturePos slides the follower to the role's middle x. Then CameraFeatureOver waits
    /// featureWaitTime and tweens size and position back over overTime. The follower stays disabled
    /// until FeatureEndCallback.
    /// </summary>
    public void TriggerCameraFeature(float featureValue = 1.5f, float duration = 0.5f, float featureWaitTime=0.5f,
        float overTime=0.5f, TweenCallback enterCallBack = null,TweenCallback waitingEndCallBack=null,TweenCallback endCallBack=null)
    {
        CameraFollower.enabled = false;
        _oldFeatureValue = Camera.orthographicSize;
        _oldFeaturePos = CameraFollower.transform.localPosition;
        _endFeatureValue = featureValue;
        _featureDuration = duration;
        _featureWaitTime = featureWaitTime;
        _featureOverTime = overTime;
        _enterCallBack = enterCallBack;
        _waitCallBack = waitingEndCallBack;
        _featureEndCallback = endCallBack;
        // Seeds the current value before the first tween update.
        ChangeFeatureValue(_oldFeatureValue);
        DOTween.To(ChangeFeatureValue, _oldFeatureValue, _endFeatureValue, _featureDuration)
            .OnUpdate(
             UpdateFeatureDisplay
            ).OnComplete(CameraFeatureOver);
        FeaturePos.Trans = CameraFollower.transform;
        FeaturePos.StartPosition = FeaturePos.Trans.position;
        // Only x moves toward the role; y and z keep the follower's values.
        FeaturePos.EndPosition = new Vector3(CharacterManager.Instance.Role.GetMiddlePosition2D().x, FeaturePos.Trans.position.y,FeaturePos.Trans.position.z);
        FeaturePos.PositionDuration = _featureDuration;
        FeaturePos.Do(0);
    }
    public void ChangeFeatureValue(float value)
    {
        _curFeatureValue = value;
    }
    public void UpdateFeatureDisplay()
    {
        Camera.orthographicSize = (float)_curFeatureValue;
    }
    public void CameraFeatureOver() {

        // Each callback is nulled after running so it fires at most once per trigger.
        if (_enterCallBack!=null)
        {
            _enterCallBack();
            _enterCallBack = null;
        }
        ChangeFeatureValue(_endFeatureValue);
        // SetDelay holds the return tween for the wait time, so OnStart fires WaitingEndCallBack
        // only after the wait.
        DOTween.To(ChangeFeatureValue, _endFeatureValue, _oldFeatureValue, _featureOverTime).OnStart(WaitingEndCallBack)
            .OnUpdate(
             UpdateFeatureDisplay
            ).OnComplete(FeatureEndCallback).SetDelay(_featureWaitTime);
        FeaturePos.Trans = CameraFollower.transform;
        FeaturePos.StartPosition = FeaturePos.Trans.position;
        FeaturePos.EndPosition = _oldFeaturePos;
        FeaturePos.PositionDuration = _featureOverTime;
        // The return move gets the same wait as the delayed size tween.
        FeaturePos.Do(_featureWaitTime);
    }
    public void WaitingEndCallBack()
    {
        if (_waitCallBack != null)
        {
            _waitCallBack();
            _waitCallBack = null;
        }
    }
    public void FeatureEndCallback()
    {
        if (_featureEndCallback != null)
        {
            _featureEndCallback();
            _featureEndCallback = null;
        }
        // Follower is re-enabled only after the return tween finishes.
        CameraFollower.enabled = true;
    }


    //——————————————————镜头滤镜——————————————————————————
    public CameraFilterPack_Color_Invert ColorInvert;
    public CameraFilterPack_Distortion_ShockWave DistortionShockWave;
    public CameraFilterPack_Blur_Radial_Fast BlurRadial;
    public CameraFilterPack_Colors_Adjust_PreFilters PreFilters;
    int _tempIndex;
    CameraFilterType _cameraFilter;
    /// <summary>
    /// Maps each filter type to its pending auto-off timer id.
    /// </summary>
    Dictionary<CameraFilterType, int> _indexs = new Dictionary<CameraFilterType, int>();
    public void SetCameraFilter(CameraFilterType type,bool active, float activeTime = -1) {
        // While PreFilters is disabled, calls change nothing and schedule no timer.
        if (!PreFilters.enabled) {
            return;
        }
        if (type== CameraFilterType.Invert) {
            bool enabled = ColorInvert.enabled;
            if (!enabled.Equals(active)) {
                ColorInvert.enabled = active;
            }
        } else if (type == CameraFilterType.Wave) {
            bool enabled = DistortionShockWave.enabled;
            if (!enabled.Equals(active)) {
                DistortionShockWave.enabled = active;
            }
            if (active) {
                // Restarts the shockwave from time zero on each activation.
                DistortionShockWave.TimeX = 0;
            }
        } else if (type == CameraFilterType.BlurRadial) {
            bool enabled = BlurRadial.enabled;
            if (!enabled.Equals(active)) {
                BlurRadial.enabled = active;
            }
        }
        // A positive activeTime schedules auto-off; an earlier timer for the same type is removed
        // first. Invert for 2 seconds, then again for 5 seconds one second later, turns off at 6
        // seconds.
        if (active == true && activeTime > 0) {
            _cameraFilter = type;
            if (_indexs.ContainsKey(type)) {
                _tempIndex = _indexs[type];
                _indexs.Remove(type);
                GameRunningData.Instance.RemoveTimer(_tempIndex);
            }
            // A local copy is captured so the closure keeps this call's type when _cameraFilter
            // changes later.
            CameraFilterType tempCameraFilter = _cameraFilter;
            _tempIndex = GameRunningData.Instance.Timer(activeTime, delegate {
                SetCameraFilter(tempCameraFilter,false, -1);
            });

            _indexs[type] = _tempIndex;
        }
    }
    public void SetCameraFilterPackWave(float posX=0.5f, float posY=0.5f, float speed=1) {
        DistortionShockWave.PosX = posX;
        DistortionShockWave.PosY = posY;
        DistortionShockWave.Speed = speed;
        // OnValidate is called after the fields are set.
        DistortionShockWave.OnValidate();
    }
    public void SetCameraFilterPackBlurRadial(float centreX=0.5f, float centreY=0.5f) {
        BlurRadial.MovX = centreX; 
        BlurRadial.MovY = centreY;
        BlurRadial.OnValidate();
    }
    //CameraFilterPack_Colors_Adjust_PreFilters.filters
    public void SetPreFilterType(string preFilterType, float strength) {
        if (string.IsNullOrEmpty(preFilterType)) {
            PreFilters.filterchoice = CameraFilterPack_Colors_Adjust_PreFilters.filters.Normal;
            PreFilters.FadeFX = 1;
            PreFilters.OnValidate();
        }
        // Matches the enum name exactly; a null, empty or unknown name ends with Normal and FadeFX
        // 1.
        foreach (CameraFilterPack_Colors_Adjust_PreFilters.filters temp in System.Enum.GetValues(typeof(CameraFilterPack_Colors_Adjust_PreFilters.filters))) {
            if (temp.ToString().Equals(preFilterType)) {
                PreFilters.filterchoice = temp;
                PreFilters.FadeFX = strength;
                PreFilters.OnValidate();
                return;
            }
        }
        PreFilters.filterchoice = CameraFilterPack_Colors_Adjust_PreFilters.filters.Normal;
        PreFilters.FadeFX = 1;
        PreFilters.OnValidate();
    }
}
