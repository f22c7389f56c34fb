using UnityEngine;

public class RotateAroundScript : MonoBehaviour
{
	public Vector3 Axis;
	public float Angle;
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Angle is in degrees per 0.015 s, so speed is independent of frame rate. For example,
		// Angle 1 at 60 fps (0.0167 s) turns about 1.11 degrees per frame.
		transform.Rotate(Axis, Angle * (Time.deltaTime / 0.015f));
	}
}
