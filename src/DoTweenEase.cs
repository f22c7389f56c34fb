/*
 * Pressing T starts a DOTween move of this object to _moveToPos over _moveToTime seconds with the
 * selected easing curve; the completion callback is empty.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenEase : MonoBehaviour 
{
	public Vector3 _moveToPos;
	public float _moveToTime;
	public Ease Ease;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.T))
		{
			this.transform.DOMove(_moveToPos, _moveToTime).OnComplete(this.MovingCallback).SetEase<Tweener>(this.Ease);
		}
	}
	
	private void MovingCallback()
	{
		
	}
}
