/*
 * Shakes the camera either by moving its local position or by changing its orthographic size, one
 * step per interval. ShakeScreen arms a shake; FixedUpdate adds elapsed time and calls Shake each
 * time the interval is reached; Shake applies an alternating or random offset and calls End after
 * the set number of steps, which restores position and size.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class CameraShakeZoom2 : MonoBehaviour {
	
	private ShakeType _shakeType;
	private Vector3 ShakeinitPos;
	private float _initOrthographicSize = 0;
	private bool _shakeing = false;
	private int _index;
	private float _amplitudeX;  // X-axle amplitude
	private float _amplitudeY;  // Y-axle amplitude
	private int _times;			// shake times
	private float _timing;
	private float _duration;	// time of per shake
	private bool _isFixed = false;
	private int _flip;
	private float _defaultOrthographicSize = 2.4f;
	public bool Shakeing {
	
		get {
			return _shakeing;	
		}	
	}
	public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool isFixed, ShakeType shakeType) {
	
		// Capturing the size only when idle keeps the pre-shake size as the restore point if a
		// shake is restarted part way through.
		if(false == _shakeing) {
			ShakeinitPos = new Vector3(0, 0, 0);
			_initOrthographicSize = CameraManager.Instance.Camera.orthographicSize;
		}
		_shakeType = shakeType;
		_index = 0;
		_amplitudeX = amplitudeX;
		_amplitudeY = amplitudeY;
		_duration 	= duration;
		_times 		= times;
		_isFixed 	= isFixed;
		// Starting the timer at the full duration makes the first step fire on the next
		// FixedUpdate.
		_timing 	= duration;
		_shakeing	= true;
	}
	
	private void Shake() {
		_index++;
		// With times 3, calls one to three apply offsets of +1, -1 and +1, and the fourth call
		// ends the shake.
		if(_index > _times) {
			End();
			return;
		}
		if(1 == _index) {
			_flip = 1;
		}
		else {
			_flip *= -1;
		}
	
		if(_shakeType == ShakeType.ShakePosition) {
			if(_isFixed) {
				transform.localPosition = new Vector3(ShakeinitPos.x + _flip * _amplitudeX, ShakeinitPos.y + _flip * _amplitudeY, transform.localPosition.z);
			}
			else {
				transform.localPosition = new Vector3(ShakeinitPos.x + Random.Range(-_amplitudeX, _amplitudeX), ShakeinitPos.y + Random.Range(-_amplitudeY, _amplitudeY), transform.localPosition.z);
			}
		}
		else {
			if(true == _isFixed) {
				// Zoom mode uses only the X amplitude.
				GetComponent<Camera>().orthographicSize = _initOrthographicSize + _flip * _amplitudeX;
			}
			else {
				GetComponent<Camera>().orthographicSize = _initOrthographicSize + Random.Range(-_amplitudeX, _amplitudeX);
			}
		}
		_timing = 0;
	
	}
		
	public void Init(float defaultOrthographicSize = 2.4f) {
	
		_defaultOrthographicSize = defaultOrthographicSize;
	}
	
	private void FixedUpdate () {
	
		if(_shakeing) {
		
		_timing += Time.deltaTime;
			if(_timing >=  _duration) {
			
				Shake();
			}
		}
	}
	
	public void End() {
		_shakeing = false;
		transform.localPosition = new Vector3(ShakeinitPos.x, ShakeinitPos.y, transform.localPosition.z);
		CameraManager.Instance.Camera.orthographicSize		= _initOrthographicSize;
		GetComponent<Camera>().orthographicSize		= _defaultOrthographicSize;
	}
}
