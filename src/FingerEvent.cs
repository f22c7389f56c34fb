/*
 * Turns horizontal drags into right or left swipe events by running the delegate list for that
 * direction. OnDragStart and OnDragEnd compare mouse X against a 10-unit threshold, while
 * CalDeltaPos compares the stored finger positions against MoveMinRange.
 */
using UnityEngine;
using System.Collections.Generic;

public class FingerEvent : MonoBehaviour {

	public int MoveMinRange = 50;
	private bool _realTimeFlag = false;
	private bool _beginFlag = false;
	private Vector2 _startFingerPos;
	private Vector2 _endFingerPos;
	private float _xMoveDistance;
	private float _yMoveDistance;

	//摇动
	public List<EventDelegate> onRightDirection = new List<EventDelegate>();
	public List<EventDelegate> onLeftDirection = new List<EventDelegate>();

	/// <summary>
	/// Set only while a handler list runs, so a swipe raised from inside a handler, or while
	/// another instance is dispatching, is ignored.
	/// </summary>
	public static FingerEvent current;

	void Start ()
	{
	   
	}

	void OnTriggerEnter()
	{
	   
	}

	public void TestLog()
	{
		Debug.LogError("Log");
	}

	private float _dragStartPosX = 0f;
	private float _dragEndPosX = 0f;
	private float _threshodX = 10f;

	void OnDragStart()
	{
		_dragStartPosX = Input.mousePosition.x;
	}

	void OnDragEnd()
	{
		_dragEndPosX = Input.mousePosition.x;

		// Drags shorter than the threshold either way, e.g. from x = 100 to 105, fire nothing.
		if (_dragEndPosX - _dragStartPosX >= _threshodX)
		{
			OnRightDirection();
		}
		else if (_dragStartPosX - _dragEndPosX >= _threshodX)
		{
			OnLeftDirection();
		}
	}

	public void CalDeltaPos()
	{
		_xMoveDistance = Mathf.Abs(_endFingerPos.x - _startFingerPos.x);
		// The range check uses the absolute distance; the sign only picks the direction
		// afterwards.
		if (_xMoveDistance < MoveMinRange)
			return;

		if (_endFingerPos.x - _startFingerPos.x > 0)
		{
			OnRightDirection();
		}
		else
		{
			OnLeftDirection();
		}
	}


	protected virtual void OnRightDirection()
	{
		if (current == null && enabled)
		{
			current = this;
			EventDelegate.Execute(onRightDirection);
			current = null;
		}
	}

	protected virtual void OnLeftDirection()
	{
		if (current == null && enabled)
		{
			current = this;
			EventDelegate.Execute(onLeftDirection);
			current = null;
		}

	}
}
